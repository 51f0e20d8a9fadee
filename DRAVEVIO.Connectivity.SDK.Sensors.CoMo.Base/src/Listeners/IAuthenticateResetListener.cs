/*
 * Extends IAuthenticateListener, so implementers must provide OnAuthenticateSuccess as well as
 * OnAuthenticateResetSuccess for the AuthenticateReset command.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IAuthenticateResetListener : IAuthenticateListener
    {
        void OnAuthenticateResetSuccess();
    }
}
