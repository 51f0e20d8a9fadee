/*
 * Callback called once the power saving configuration has been written.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    public interface ISetPowerSavingConfigListener : ISmartSensorProcessorListener
    {
        void OnPowerSavingConfigSet();
    }
}
