/*
 * Lists build configurations; None comes first, so it is the default zero value.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Configurations
{
    public enum BuildConfigurationType
    {
        None,
        Debug,
        Development,
        Alpha,
        Beta,
        Production
    }
}
