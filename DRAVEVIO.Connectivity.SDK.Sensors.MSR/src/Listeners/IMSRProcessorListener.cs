using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners
{
    /// <summary>
    /// Base of the listeners of MSR commands; results come back as the command's output.
    /// </summary>
    public interface IMSRProcessorListener : IDeviceCommandListener<MSRError>
    {
    }
}
