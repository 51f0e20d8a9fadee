/*
 * Callbacks for the Authenticate command, adding a success signal to flow events and the shared
 * PIN-blocked and SALTError callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface IAuthenticateListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>, IFlowEventListener
    {
        void OnAuthenticateSuccess();
    }
}
