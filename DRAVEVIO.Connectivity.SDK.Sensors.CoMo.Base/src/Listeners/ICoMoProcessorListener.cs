using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    /// <summary>
    /// Base of the listeners of CoMo commands.
    /// </summary>
    public interface ICoMoProcessorListener : IDeviceCommandListener<CoMoError>
    {
    }
}
