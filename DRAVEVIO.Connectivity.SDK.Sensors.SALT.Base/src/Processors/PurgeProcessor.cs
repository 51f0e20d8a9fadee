/*
 * Runs a purge on the sensor and tracks its progress. ExecuteAsync writes an empty Purge request
 * and listens for up to 120 seconds. OnDataReceivedAsync decodes each PurgeStatus variable,
 * forwards it to listeners and keeps listening until the status is Finished, Cancelled or Idle.
 * The last decoded status is kept in a field that CancelAsync reads to decide whether a
 * PurgeCancel command still has to be sent.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class PurgeProcessor : SALTProcessor<object, bool, IPurgeListener>
    {
        /// <summary>
        /// Last status decoded from the sensor; it starts at the enum default and is compared by
        /// ordinal value both in the handler and in CancelAsync.
        /// </summary>
        private DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.SALTPurgeStatus _purgeStatus;
        private static readonly TimeSpan _timeout = TimeSpan.FromSeconds(120);

        public PurgeProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<bool> ExecuteAsync(object _)
        {
            var dataToWrite = SALTRequestFactory.BuildEmptyRequest(SALTHeaderCommand.Purge);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TransmitDataFullAddress, dataToWrite, OnDataReceivedAsync, this, _timeout);
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte byteCommand, byte[] rawData)
        {
            var command = (SALTHeaderCommand)byteCommand;
            // An Ack only acknowledges the request, so listening continues.
            if (command == SALTHeaderCommand.Ack)
                return Task.FromResult(true);

            // Handle SALTHeaderCommand.VariableData
            var data = StringUtils.ToString(rawData);
            var variableType = SALTDecoder.GetVariableType(data);
            if (variableType == SALTVariableType.PurgeStatus)
            {
                var variableValue = SALTDecoder.GetVariableValue(data);
                _purgeStatus = (SALTPurgeStatus)SALTDecoder.HexStringToByte(variableValue);
                // Statuses ordered above WaitingDispense are rejected; like any variable other
                // than PurgeStatus, they fall through to the invalid-response error.
                if (_purgeStatus <= SALTPurgeStatus.WaitingDispense)
                {
                    Listeners.DispatchEvents(p => p.OnPurgeStatusChanged(_purgeStatus));
                    // For example, Finished returns false and ends the listen, while a status
                    // still in progress returns true.
                    return Task.FromResult(!IsCompleted());
                }
            }

            ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));
            return Task.FromResult(false);
        }

        protected override async Task CancelAsync()
        {
            // The cancel is sent only while the last status is ordered below Cancelled. It goes to
            // TransmitDataAddress and no reply is awaited.
            if (_purgeStatus < SALTPurgeStatus.Cancelled)
            {
                var dataToWrite = SALTRequestFactory.BuildEmptyRequest(SALTHeaderCommand.PurgeCancel);
                await Transporter.WriteToCharacteristicAsync(Addresses.TransmitDataAddress, dataToWrite);
            }
        }

        private bool IsCompleted()
        {
            return _purgeStatus == SALTPurgeStatus.Finished || _purgeStatus == SALTPurgeStatus.Cancelled || _purgeStatus == SALTPurgeStatus.Idle;
        }
    }
}
