/*
 * Callback that receives the firmware version string decoded from the reply.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    public interface IReadFirmwareListener : ISmartSensorProcessorListener
    {
        void OnFirmwareRead(string firmwareVersion);
    }
}
