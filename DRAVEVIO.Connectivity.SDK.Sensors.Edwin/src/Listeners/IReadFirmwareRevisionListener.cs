/*
 * Callback receiving the firmware revision string with trailing nulls trimmed.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadFirmwareRevisionListener : IEdwinBaseListener
    {
        void OnFirmwareRead(string firmwareVersion);
    }
}
