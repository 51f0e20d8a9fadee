/*
 * Base for the Bluetooth command processors: it reassembles a sensor reply that may arrive in
 * several notifications and passes the finished frame to a subclass handler. The first chunk must
 * hold a decodable header, which gives the command byte and total length; later chunks are
 * appended until the collector is full, then the handler runs and all three state fields are
 * cleared for the next frame. It also turns PIN statuses into listener events and errors, and
 * keeps credit counts in the connection's shared data, so every processor on one connection sees
 * the same counts.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base
{
    internal abstract class SALTProcessor<TInput, TOutput, TListener> : CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, SALTError>, IDataReceivedDispatcher where TListener : ISALTProcessorListener
    {
        /// <summary>
        /// The command byte, collector and expected length are set together from a header and
        /// cleared together after dispatch; any mixed state leads to an invalid-response error.
        /// </summary>
        private byte _command;
        private ByteArrayCollector _receivedData;
        private int? _expectedDataLength;

        public SALTProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Returns true while a frame is still incomplete, the handler's result once it is
        /// complete, and false after raising an invalid-response error.
        /// </summary>
        public async Task<bool> DispatchDataReceivedAsync(
            byte[] data,
            Extensions.OnDataReceivedHandler dataHandler)
        {
            string dataToString = SALTDecoder.GetString(data);

            // Idle state: only a chunk with a decodable header can start a frame; a chunk without
            // one leaves the fields empty and falls into the error branch below.
            if (_command == default(byte) && _receivedData == default && !_expectedDataLength.HasValue)
            {
                string dataHeader = SALTDecoder.TryDecodeHeader(dataToString);

                if (dataHeader != default)
                {
                    _command = SALTDecoder.GetHeaderCommand(dataToString, dataHeader);
                    _expectedDataLength = SALTDecoder.GetCompleteLength(dataToString, dataHeader);
                    _receivedData = new ByteArrayCollector(_expectedDataLength.Value);

                    // The decoder may return null for this chunk, and then nothing from it is
                    // collected.
                    byte[] dataCompleted = SALTDecoder.GetCompleteData(data, dataHeader, _expectedDataLength.Value);
                    if (dataCompleted != null)
                        _receivedData.Collect(dataCompleted);
                }
            }
            else if (_command != default(byte) && _receivedData != default && _expectedDataLength.HasValue)
            {
                _receivedData.Collect(data);
            }

            if (_command != default && _receivedData != default && _expectedDataLength.HasValue)
            {
                if (_receivedData.IsComplete())
                {
                    // Fields are reset after the handler returns so the next notification starts a
                    // new frame; the handlers shown return true to wait for more and false when
                    // done.
                    var processResult = await dataHandler(_command, _receivedData.GetData());
                    _command = default(byte);
                    _receivedData = null;
                    _expectedDataLength = null;
                    return processResult;
                }
                else if (!_receivedData.IsComplete())
                {
                    // An incomplete frame returns true, the same value handlers use while waiting
                    // for more data.
                    return true;
                }
                else
                {
                    // This state should never be reached;
                    ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));
                }
            }
            else
            {
                ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));
            }

            return false;
        }

        /// <summary>
        /// For MaxTryError or Blocked it first decodes the block time from the full reply and
        /// notifies listeners; then, in every case, it raises an auth error whose code is the
        /// status name, or an empty string when status is null.
        /// </summary>
        protected void ThrowPinError(SALTPinStatus? status, string completeData)
        {
            if (status == SALTPinStatus.MaxTryError || status == SALTPinStatus.Blocked)
            {
                ushort blockTime = SALTDecoder.GetPinBlockTime(completeData);
                Listeners.DispatchEvents(p => p.OnPinBlocked(blockTime));
            }

            ThrowErrorEvents(new SALTError(SALTErrorType.Auth, status.ToString()));
        }

        /// <summary>
        /// Subscribes to credit notifications with no timeout (-1 ms means infinite) and asks the
        /// transporter to grant credits only when the sensor count is 0, then waits 100 ms.
        /// </summary>
        protected async Task InitializeCreditHandlingAsync()
        {
            await Transporter.StartListenCharacteristicAsync(
                     Addresses.ReceiveCreditsAddress, OnCreditGrantedAsync, TimeSpan.FromMilliseconds(-1));

            if (SensorCredits <= 0)
            {
                await Transporter.GrantCreditIfNeededAsync();
            }

            await Task.Delay(100);
        }

        /// <summary>
        /// Adds the first byte of a notification to the app credit total, capped at 255 so it fits
        /// a byte: 200 held plus 100 granted stores 255. A null notification only logs, and the
        /// result is always true.
        /// </summary>
        protected Task<bool> OnCreditGrantedAsync(byte[] data)
        {
            if (data != null)
            {
                byte granted = data[0];
                int sum = Math.Min(255, AppCredits + granted);
                Transporter.DeviceConnection.Data["SALTProcessor.AppCredit"] = (byte)sum;
                LogUtils.Log($"[AppCredit] Granted: {granted} Total: {sum}");
            }
            else
            {
                LogUtils.Log($"[AppCredit] Failed to grant credits. Total: {AppCredits}");
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Credits live in the connection's shared data rather than in fields, so they outlive any
        /// one processor; a null or non-byte entry reads as 0.
        /// </summary>
        protected byte AppCredits => (Transporter.DeviceConnection.Data["SALTProcessor.AppCredit"] as byte?) ?? 0;

        protected byte SensorCredits => (Transporter.DeviceConnection.Data["SALTProcessor.SensorCredit"] as byte?) ?? 0;
    }
}
