/*
 * Requests the device's dispense log over Bluetooth and turns the reply into SALTDispenseLogEntry
 * objects. ExecuteAsync writes the request and passes OnReadDispenseLogAsync to the transporter,
 * which calls it for each incoming notification. The two methods share _ackReceived and _result
 * across those calls. The device must answer with an Ack first and the DispenseLog payload second;
 * any other command at either stage raises an InvalidResponse error event.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class ReadDispenseLogProcessor : SALTProcessor<object, IEnumerable<SALTDispenseLogEntry>, IReadDispenseLogListener>
    {
        private IEnumerable<SALTDispenseLogEntry> _result;
        /// <summary>
        /// Chooses which branch handles the next notification: false expects the Ack, true expects
        /// the log payload.
        /// </summary>
        private bool _ackReceived = false;
        public ReadDispenseLogProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<IEnumerable<SALTDispenseLogEntry>> ExecuteAsync(object @_)
        {
            byte[] readDispenseLogRequest = SALTRequestFactory.BuildDispenseLogRequest();
            // Both fields are reset before each write, so a reused processor neither skips the Ack
            // check nor returns entries from an earlier run.
            _ackReceived = false;
            _result = null;
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TransmitDataFullAddress, readDispenseLogRequest, OnReadDispenseLogAsync, this);
            return _result;
        }

        private Task<bool> OnReadDispenseLogAsync(byte byteCommand, byte[] rawData)
        {
            SALTConfigHeaderCommand incomingCommand = (SALTConfigHeaderCommand)byteCommand;
            // Traced case: Ack then DispenseLog gives a first call that sets the flag and returns
            // true, and a second call that decodes, dispatches and returns false.
            if (!_ackReceived)
            {
                switch (incomingCommand)
                {
                    case SALTConfigHeaderCommand.Ack:
                        _ackReceived = true;
                        return Task.FromResult(true);
                    default:
                        break;
                }
                ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));
            }
            else
            {
                switch (incomingCommand)
                {
                    case SALTConfigHeaderCommand.DispenseLog:
                        _result = SALTDecoder.BuildDispenseLogEntries(rawData);
                        Listeners.DispatchEvents(p => p.OnDispenseLogRead(_result));
                        break;
                    default:
                        ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));
                        break;
                }
            }
            // Payloads and error paths all end here, so true is returned only for the accepted
            // Ack; _result stays null unless a DispenseLog payload was decoded.
            return Task.FromResult(false);
        }
    }
}
