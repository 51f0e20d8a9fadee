/*
 * Listener for the ChangeOperatingMode command: the CoMoError-typed device command listener plus
 * an OnOperatingModeChanged callback that carries no data.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IChangeOperatingModeListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnOperatingModeChanged();
    }
}
