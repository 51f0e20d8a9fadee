/*
 * Resets SmartSensor authentication by writing an AuthenticateReset request whose payload is the
 * passkeys from the request model, encoded together; the base class does the write and reports
 * success through OnWritten.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class AuthenticateResetProcessor : WriteProcessorBase<AuthenticateResetRequest, IAuthenticateResetListener>
    {
        public AuthenticateResetProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.AuthenticateReset)
        {
        }

        /// <summary>
        /// Unlike Authenticate, the whole request model is encoded here, not a single passkey
        /// string.
        /// </summary>
        protected override byte[] Encode(AuthenticateResetRequest input) => SmartSensorEncoder.EncodePasskeys(input);

        protected override void OnWritten(IAuthenticateResetListener listener) => listener.OnAuthenticateResetSuccess();
    }
}
