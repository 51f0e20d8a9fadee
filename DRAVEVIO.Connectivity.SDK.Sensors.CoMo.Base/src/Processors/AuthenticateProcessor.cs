/*
 * Login processor: the shared authentication exchange with the login subtype, reporting success
 * through OnAuthenticateSuccess.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Logs in with the passkey.
    /// </summary>
    internal class AuthenticateProcessor : AuthenticateProcessorBase<IAuthenticateListener>
    {
        public AuthenticateProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.Login, p => p.OnAuthenticateSuccess())
        {
        }
    }
}
