/*
 * Adds OnAuthenticateSuccess to the shared CoMo processor listener and the CoMoError-typed device
 * command listener. The Authenticate command is built with it.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IAuthenticateListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnAuthenticateSuccess();
    }
}
