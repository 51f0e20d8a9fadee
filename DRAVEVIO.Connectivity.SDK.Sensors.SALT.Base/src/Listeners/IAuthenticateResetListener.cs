/*
 * Callbacks for the AuthenticateReset command, adding a success signal to the shared PIN-blocked
 * and SALTError callbacks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners
{
    public interface IAuthenticateResetListener : ISALTProcessorListener, IDeviceCommandListener<SALTError>
    {
        void OnAuthenticateResetSuccess();
    }
}
