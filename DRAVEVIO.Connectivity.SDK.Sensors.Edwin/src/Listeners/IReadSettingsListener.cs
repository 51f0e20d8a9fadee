/*
 * Callback receiving settings decoded from the settings characteristic.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadSettingsListener : IEdwinBaseListener
    {
        void OnSettingsRead(EdwinSettings settings);
    }
}
