/*
 * Authenticates a sensor connection with a PIN by handing the PIN exchange to a nested
 * SendPinProcessor that shares this processor's transporter. ExecuteAsync first resumes credit
 * handling, then sends the PIN, and returns the stored outcome. Listeners are told only about
 * success; a rejected PIN simply yields false.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class AuthenticateProcessor : SALTProcessor<string, bool, IAuthenticateListener>
    {
        /// <summary>
        /// Built once in the constructor over the same transporter, so the PIN command travels on
        /// the connection this processor uses.
        /// </summary>
        private readonly SendPinProcessor _pinProcessor;

        /// <summary>
        /// Written by SendPinAsync and read back by ExecuteAsync after the send completes.
        /// </summary>
        private bool _result;

        public AuthenticateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _pinProcessor = new SendPinProcessor(transporter);
            ExecuteOncePerConnection = true;
        }

        protected override async Task<bool> ExecuteAsync(string pin)
        {
            // Resume credit handling
            await InitializeCreditHandlingAsync();

            // Request to send pin
            await SendPinAsync(pin);

            return _result;
        }

        private async Task SendPinAsync(string pin)
        {
            _result = await _pinProcessor.ExecuteCommandAsync(pin);
            if (_result)
            {
                Listeners.DispatchEvents(p => p.OnAuthenticateSuccess());
            }
        }
    }
}
