using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners
{
    /// <summary>
    /// Base of the listeners of hand-held commands.
    /// </summary>
    public interface IHandHeldProcessorListener : IDeviceCommandListener<HandHeldError>
    {
    }
}
