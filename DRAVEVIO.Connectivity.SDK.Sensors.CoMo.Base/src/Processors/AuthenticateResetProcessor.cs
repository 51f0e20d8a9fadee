/*
 * Passkey change processor: runs the shared authentication exchange with the change-passkey
 * subtype, so the new passkey is what gets hashed, and reports success through
 * OnAuthenticateResetSuccess.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Sets a new passkey (after a login).
    /// </summary>
    internal class AuthenticateResetProcessor : AuthenticateProcessorBase<IAuthenticateResetListener>
    {
        public AuthenticateResetProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.ChangePasskey, p => p.OnAuthenticateResetSuccess())
        {
        }
    }
}
