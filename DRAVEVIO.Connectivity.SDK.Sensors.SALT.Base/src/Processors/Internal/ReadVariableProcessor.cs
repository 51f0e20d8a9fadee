/*
 * Reads one sensor variable: it sends a get-data request built from the requested type and listens
 * on the full transmit characteristic until the handler ends the exchange. The handler accepts an
 * Ack first, then expects a SendData frame whose variable type matches the request and stores its
 * value for ExecuteAsync to return. Any other frame raises an invalid-response error.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal
{
    internal class ReadVariableProcessor : SALTProcessor<SALTReadVariableRequest, string, ISALTProcessorListener>
    {
        /// <summary>
        /// _ackReceived starts false and is only ever set, so once an Ack has been skipped on this
        /// instance, a further Ack is treated as an unexpected frame.
        /// </summary>
        private SALTReadVariableRequest _request;
        private bool _ackReceived;
        private string _variableValue;

        public ReadVariableProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<string> ExecuteAsync(SALTReadVariableRequest request)
        {
            _request = request;
            byte[] dataToWrite = SALTRequestFactory.BuildReadVariableRequest(SALTHeaderCommand.GetData, request);

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(
                Addresses.TransmitDataFullAddress, dataToWrite, OnDataReceivedAsync, this);

            // Stays null when no matching SendData frame arrived during this call.
            return _variableValue;
        }

        private Task<bool> OnDataReceivedAsync(byte byteCommand, byte[] rawData)
        {
            var command = (SALTHeaderCommand)byteCommand;

            if (!_ackReceived && command == SALTHeaderCommand.Ack)
            {
                _ackReceived = true;
                return Task.FromResult(true);
            }

            if (command == SALTHeaderCommand.SendData)
            {
                string dataToString = StringUtils.ToString(rawData);
                SALTVariableType variableType = SALTDecoder.GetVariableType(dataToString);

                // A mismatched type leaves _variableValue untouched, so the result is null or a
                // value kept from an earlier call.
                if (variableType == _request.VariableType)
                    _variableValue = SALTDecoder.GetVariableValue(dataToString);
                else
                    ThrowErrorEvents(new Models.SALTError(Models.Enums.SALTErrorType.InvalidResponse));
            }
            else
            {
                ThrowErrorEvents(new Models.SALTError(Models.Enums.SALTErrorType.InvalidResponse));
            }

            // Any frame other than the first Ack ends listening, whether it succeeded or raised an
            // error.
            return Task.FromResult(false);
        }
    }
}
