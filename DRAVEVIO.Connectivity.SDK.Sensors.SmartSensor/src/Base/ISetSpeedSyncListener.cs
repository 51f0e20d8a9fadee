/*
 * Callback called once the speed sync setting has been written.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    public interface ISetSpeedSyncListener : ISmartSensorProcessorListener
    {
        void OnSpeedSyncSet();
    }
}
