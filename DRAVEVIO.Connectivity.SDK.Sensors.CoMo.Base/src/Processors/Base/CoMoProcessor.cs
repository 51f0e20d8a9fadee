/*
 * Base for CoMo Bluetooth command processors. Each incoming notification is split into a two-byte
 * header and a payload. An error header becomes a CoMoError event unless a subclass handles the
 * code, and any other data goes to the caller's handler. Subclass handlers call HandleHeaderErrors
 * to check the end-of-transmission flag and the sequence number. Only a Busy command error is
 * retried, and cancelling stops listening on every listen address.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base
{
    internal abstract class CoMoProcessor<TInput, TOutput, TListener> : CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, CoMoError>, IDataReceivedDispatcher
        where TListener : ICoMoProcessorListener
    {
        public CoMoProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Returns the handler's result only for a non-error packet; malformed data and device
        /// error responses both end in false, whether the error was raised or handled.
        /// </summary>
        public async Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler)
        {
            byte[] header;
            byte[] payload;

            if (!ParseReceivedData(data, out header, out payload))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidResponse));
            }
            else
            {
                // On an error header the first payload byte holds the device error code, and
                // HandleResponseError gets the first chance to consume it before an event is
                // raised.
                if (CoMoDecoder.IsError(header))
                {
                    var errorCode = (CoMoErrorCode)payload[0];
                    if (!HandleResponseError(errorCode))
                        ThrowErrorEvents(new CoMoError(CoMoErrorType.ResponseError, errorCode));
                }
                else
                {
                    return await dataHandler?.Invoke(header, payload);
                }
            }

            return false;
        }

        /// <summary>
        /// Leaving isComplete null skips the end-of-transmission check, but the sequence number is
        /// always compared; single-reply writers pass 0 and true.
        /// </summary>
        protected void HandleHeaderErrors(byte[] header, int sequenceNumber, bool? isComplete = null)
        {
            if (isComplete != null && CoMoDecoder.IsEot(header) != isComplete)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.PacketSizeConflict));
            }

            if (CoMoDecoder.GetSequenceNumber(header) != sequenceNumber)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.SequenceMismatch));
            }
        }

        protected override async Task CancelAsync()
        {
            Exception exception = null;
            // Every listen address is tried even if an earlier one fails; only the last caught
            // exception is rethrown after the loop.
            foreach (var listenAddress in Addresses.ListenAddresses)
            {
                try
                {
                    await Transporter.StopListenCharacteristicAsync(listenAddress, false);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            }
            if (exception != null) throw exception;
        }

        private bool ParseReceivedData(byte[] data, out byte[] header, out byte[] payload)
        {
            // Null or anything shorter than two bytes cannot hold a header; a 5-byte notification
            // gives a 2-byte header and a 3-byte payload.
            if ((data?.Count() ?? 0) < 2)
            {
                header = null;
                payload = null;
                return false;
            }

            header = data.Take(2).ToArray();
            payload = data.Skip(2).ToArray();

            return true;
        }

        /// <summary>
        /// By default every device error code surfaces as a ResponseError event; an override
        /// returning true suppresses the event for that code.
        /// </summary>
        protected virtual bool HandleResponseError(CoMoErrorCode errorCode) => false;

        /// <summary>
        /// Whether or not the processor should retry
        /// </summary>
        /// <param name="exception"><see cref="Exception"/> that was received</param>
        protected override bool HandleExceptionToRetry(Exception exception)
        {
            // Only a SensorErrorException carrying a CoMoError with CommandErrorCode Busy allows a
            // retry.
            if (exception is SensorErrorException sensorException && sensorException.Error is CoMoError comoError)
            {
                return comoError.CommandErrorCode == CoMoErrorCode.Busy;
            }
            return false;
        }
    }
}
