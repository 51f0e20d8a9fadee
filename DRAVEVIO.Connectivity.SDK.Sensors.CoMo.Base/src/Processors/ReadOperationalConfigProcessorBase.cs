/*
 * Reads a fixed-length record from the operational-config channel. ExecuteAsync sends a read
 * request built from the request type and an optional subtype, and the transporter feeds
 * notifications to OnDataReceivedAsync. The callback collects payloads, decodes them into Result
 * once the collector is full, and stops when a header marks the end of transmission. Only after
 * that loop does ExecuteAsync call the subclass's DispatchResult and return Result. Subclasses may
 * also set Result themselves while handling errors.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Reads a fixed-size record from the operational channel and decodes it once complete.
    /// </summary>
    internal abstract class ReadOperationalConfigProcessorBase<TInput, TOutput, TListener> : CoMoProcessor<TInput, TOutput, TListener>
        where TListener : ICoMoProcessorListener
    {
        private readonly byte _requestType;
        /// <summary>
        /// Sized once in the constructor to the record length passed in by the subclass.
        /// </summary>
        private readonly ByteArrayCollector _collector;
        private readonly Func<byte[], TOutput> _decode;
        private int _sequenceNumber;

        protected ReadOperationalConfigProcessorBase(BluetoothTransporter transporter, byte requestType, int size, Func<byte[], TOutput> decode) : base(transporter)
        {
            _requestType = requestType;
            _collector = new ByteArrayCollector(size);
            _decode = decode;
        }

        /// <summary>
        /// Filled either by decoding the full record or by a subclass while it handles an error; it
        /// stays at its default if neither happens.
        /// </summary>
        protected TOutput Result { get; set; }

        /// <summary>
        /// Subclasses override this to choose a variant of the record; the default selects 0.
        /// </summary>
        protected virtual byte GetSubType(TInput input) => 0;

        protected abstract void DispatchResult();

        protected override async Task<TOutput> ExecuteAsync(TInput input)
        {
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress,
                CoMoRequestFactory.BuildReadRequest(_requestType, GetSubType(input)), OnDataReceivedAsync, this);
            // Runs after the listening loop has finished, so subclasses see the final Result.
            DispatchResult();
            return Result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);
            if (_collector.IsComplete())
                Result = _decode(_collector.GetData());
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            _sequenceNumber.IncrementSequenceNumber();
            // Listening continues until a header marks the end of transmission.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
