/*
 * Callback receiving the decoded sensor nameplate.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IReadNameplateListener : IEdwinBaseListener
    {
        void OnNameplateRead(EdwinNameplate nameplate);
    }
}
