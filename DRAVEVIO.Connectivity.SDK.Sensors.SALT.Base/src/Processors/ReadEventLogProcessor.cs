/*
 * Reads the device's event log over Bluetooth and decodes it into SALTEventLogEntry objects.
 * ExecuteAsync sends the request and registers OnReadEventLogAsync as the notification callback;
 * both methods work on the shared _ackReceived and _result fields. The exchange is ordered: an Ack
 * must come first, then an EventLog payload. Any other command at either stage raises an
 * InvalidResponse error event.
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
    internal class ReadEventLogProcessor : SALTProcessor<object, IEnumerable<SALTEventLogEntry>, IReadEventLogListener>
    {
        private IEnumerable<SALTEventLogEntry> _result;
        /// <summary>
        /// False while waiting for the Ack, true once it has arrived and the next notification
        /// should carry the event log.
        /// </summary>
        private bool _ackReceived = false;
        public ReadEventLogProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<IEnumerable<SALTEventLogEntry>> ExecuteAsync(object _)
        {
            byte[] readEventLogRequest = SALTRequestFactory.BuildEventLogRequest();
            // Clearing these per call keeps one run's Ack state and entries from leaking into the
            // next.
            _ackReceived = false;
            _result = null;
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TransmitDataFullAddress, readEventLogRequest, OnReadEventLogAsync, this);
            return _result;
        }

        private Task<bool> OnReadEventLogAsync(byte byteCommand, byte[] rawData)
        {
            SALTConfigHeaderCommand incomingCommand = (SALTConfigHeaderCommand)byteCommand;
            // If the first notification is already an EventLog instead of an Ack, it takes this
            // branch, raises InvalidResponse and leaves _result null.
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
                    case SALTConfigHeaderCommand.EventLog:
                        _result = SALTDecoder.BuildEventLogEntries(rawData);
                        Listeners.DispatchEvents(p => p.OnEventLogRead(_result));
                        break;
                    default:
                        ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));
                        break;
                }
            }
            // Only the accepted Ack returns true; the decoded payload and every error return false
            // here.
            return Task.FromResult(false);
        }
    }
}
