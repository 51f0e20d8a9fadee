/*
 * Listener for the FactoryReset command. OnFactoryReset takes no arguments, and errors are typed
 * through IDeviceCommandListener on CoMoError.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IFactoryResetListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnFactoryReset();
    }
}
