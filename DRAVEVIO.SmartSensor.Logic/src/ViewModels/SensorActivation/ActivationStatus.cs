/*
 * Activation status values, implicitly numbered from 0 (Preparing) to 3 (Failed).
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels.SensorActivation
{
    public enum ActivationStatus
    {
        Preparing,
        Activating,
        Completed,
        Failed
    }
}
