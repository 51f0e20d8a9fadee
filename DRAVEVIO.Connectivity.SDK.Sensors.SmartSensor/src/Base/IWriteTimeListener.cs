/*
 * Callback a listener implements to learn that a time write succeeded.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    public interface IWriteTimeListener : ISmartSensorProcessorListener
    {
        void OnTimeWriteSuccess();
    }
}
