/*
 * Authenticates to a SmartSensor by writing the passkey, encoded by SmartSensorEncoder, as an
 * Authenticate request. WriteProcessorBase sends the frame and uses OnWritten to report success.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class AuthenticateProcessor : WriteProcessorBase<string, IAuthenticateListener>
    {
        public AuthenticateProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.Authenticate)
        {
        }

        protected override byte[] Encode(string input) => SmartSensorEncoder.EncodePasskey(input);

        protected override void OnWritten(IAuthenticateListener listener) => listener.OnAuthenticateSuccess();
    }
}
