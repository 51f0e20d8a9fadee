/*
 * Authenticates by writing the encoded passkey and listening for one notification. The
 * notification handler records into a field whether the first byte equals the accepted code.
 * ExecuteAsync reads that field after the await returns, then raises an AuthenticationFailed error
 * on refusal, notifies listeners and returns true.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    /// <summary>
    /// Writes the passkey; a refusing answer is an AuthenticationFailed error.
    /// </summary>
    internal class AuthenticateProcessor : EdwinProcessor<string, bool, IAuthenticateListener>
    {
        /// <summary>
        /// Defaults to false, so on a fresh instance, if no notification is handled, ExecuteAsync
        /// takes the refused path.
        /// </summary>
        private bool _accepted;

        public AuthenticateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(string passkey)
        {
            await Transporter.WriteAndListenSingleNotifyAsync(Characteristics.Passkey, EdwinEncoder.EncodePasskey(passkey), OnDataReceivedAsync);
            if (!_accepted)
                ThrowErrorEvents(new EdwinError(EdwinErrorType.AuthenticationFailed));
            Listeners.DispatchEvents(p => p.OnAuthenticateSuccess());
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // An empty payload counts as refused instead of indexing past the end. For example, a
            // payload starting with PasskeyAccepted is accepted, and an empty payload is not.
            _accepted = data.Length > 0 && data[0] == SensorParameters.PasskeyAccepted;
            return Task.FromResult(false);
        }
    }
}
