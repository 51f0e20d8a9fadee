using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    /// <summary>
    /// Base of the listeners of Edwin commands.
    /// </summary>
    public interface IEdwinBaseListener : IDeviceCommandListener<EdwinError>
    {
    }
}
