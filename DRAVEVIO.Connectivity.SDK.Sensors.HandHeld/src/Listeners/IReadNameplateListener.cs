/*
 * Callback for a completed nameplate read, receiving the decoded HandHeldNameplate.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners
{
    public interface IReadNameplateListener : IHandHeldProcessorListener
    {
        void OnNameplateRead(HandHeldNameplate handHeldNameplate);
    }
}
