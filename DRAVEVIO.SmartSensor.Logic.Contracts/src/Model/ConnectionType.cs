/*
 * Lists connection kinds; None comes first, so it is the default zero value.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public enum ConnectionType
    {
        None,
        Lan,
        Gprs
    }
}
