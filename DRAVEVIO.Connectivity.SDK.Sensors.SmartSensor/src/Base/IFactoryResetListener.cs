/*
 * Callback called once the factory reset request has been written.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    public interface IFactoryResetListener : ISmartSensorProcessorListener
    {
        void OnFactoryReset();
    }
}
