/*
 * Callback a listener implements to learn that a configuration write completed.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    public interface IWriteConfigListener : ISmartSensorProcessorListener
    {
        void OnConfigWritten();
    }
}
