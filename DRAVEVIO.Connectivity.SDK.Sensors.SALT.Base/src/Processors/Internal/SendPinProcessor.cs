/*
 * Authenticates with a PIN: it sends a PIN request, expects an Ack and then a PIN frame carrying a
 * status, and returns whether that status was PinOk. Both flags are reset before each send, so an
 * instance can be reused. Only after success does it write an Ack back to the sensor. Wrong frames
 * raise an invalid-response error, and non-OK statuses go through the shared PIN error path, which
 * may also report a block time.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal
{
    internal class SendPinProcessor : SALTProcessor<string, bool, ISALTProcessorListener>
    {
        private bool _ackReceived;
        private bool _authStatus;

        public SendPinProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(string pin)
        {
            await SendPinAsync(pin);
            return _authStatus;
        }

        private async Task SendPinAsync(string pin)
        {
            // A null or empty PIN is replaced by a fixed default before the request is built.
            if (string.IsNullOrEmpty(pin))
                pin = "1234";

            // Both requests are built up front, but the Ack is sent only once the status was
            // PinOk.
            byte[] ackRequest = SALTRequestFactory.BuildEmptyRequest(SALTHeaderCommand.Ack);
            byte[] pinRequest = SALTRequestFactory.BuildPinRequest(SALTPinStatus.SendPin, pin);

            _ackReceived = false;
            _authStatus = false;

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(
                Addresses.TransmitDataFullAddress, pinRequest, OnSendPinResponseAsync, this);

            // The confirming Ack goes to the plain transmit characteristic, not the full one used
            // for the PIN request.
            if (_authStatus)
                await Transporter.WriteToCharacteristicAsync(Addresses.TransmitDataAddress, ackRequest);
        }

        private Task<bool> OnSendPinResponseAsync(byte byteCommand, byte[] rawData)
        {
            var command = (SALTHeaderCommand)byteCommand;

            // The first frame must be an Ack; returning true keeps the exchange open for the
            // status frame.
            if (!_ackReceived)
            {
                if (command != SALTHeaderCommand.Ack)
                {
                    _authStatus = false;
                    ThrowErrorEvents(new Models.SALTError(Models.Enums.SALTErrorType.InvalidResponse));
                }
                else
                {
                    _ackReceived = true;
                    return Task.FromResult(true);
                }
            }
            else
            {
                if (command != SALTHeaderCommand.PIN)
                {
                    _authStatus = false;
                    ThrowErrorEvents(new Models.SALTError(Models.Enums.SALTErrorType.InvalidResponse));
                }
                else
                {
                    string dataToString = StringUtils.ToString(rawData);
                    SALTPinStatus pinStatus = SALTDecoder.GetPinStatus(dataToString);

                    // Any status other than PinOk leaves _authStatus false, so ExecuteAsync
                    // returns false.
                    if (pinStatus == SALTPinStatus.PinOk)
                        _authStatus = true;
                    else
                        ThrowPinError(pinStatus, dataToString);
                }
            }

            // Every frame after the Ack, and a wrong first frame, ends the exchange.
            return Task.FromResult(false);
        }
    }
}
