/*
 * Callback called once the time zone value has been written.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    public interface ISetTimeZoneListener : ISmartSensorProcessorListener
    {
        void OnTimeZoneSet();
    }
}
