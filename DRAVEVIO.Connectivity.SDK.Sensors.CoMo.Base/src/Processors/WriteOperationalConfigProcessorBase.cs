/*
 * Writes an encoded record to the operational-config channel. ExecuteAsync encodes the input and
 * lets a CoMoWriter split it by the connection MTU. Inside the transporter's action it writes one
 * request per chunk until the writer reports that everything has been sent. The transporter then
 * delivers the sensor's answer to OnDataReceivedAsync, which checks the header and ends listening.
 * Last, listeners get the onWritten callback along with the original input, and the method returns
 * true.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Writes an encoded record to the operational channel in packets that fit the MTU, then waits
    /// for the sensor's one answer.
    /// </summary>
    internal abstract class WriteOperationalConfigProcessorBase<TInput, TListener> : CoMoProcessor<TInput, bool, TListener>
        where TListener : ICoMoProcessorListener
    {
        private readonly byte _requestType;
        private readonly Func<TInput, byte[]> _encode;
        private readonly Action<TListener, TInput> _onWritten;

        protected WriteOperationalConfigProcessorBase(BluetoothTransporter transporter, byte requestType, Func<TInput, byte[]> encode, Action<TListener, TInput> onWritten)
            : base(transporter)
        {
            _requestType = requestType;
            _encode = encode;
            _onWritten = onWritten;
        }

        protected virtual byte GetSubType(TInput input) => 0;

        protected override async Task<bool> ExecuteAsync(TInput input)
        {
            // The writer holds the whole payload and the MTU, and it tracks how many bytes have
            // been sent so far.
            var writer = new CoMoWriter(_encode(input), Transporter.ConnectionMTU);
            await Transporter.WriteWithActionAndListenUntilCompleteAsync(Addresses.OperationalConfigAddress, async () =>
            {
                // Each loop step builds a request from the writer's current position, so every
                // chunk carries the next unsent bytes.
                while (!writer.IsComplete())
                {
                    await Transporter.WriteToCharacteristicAsync(Addresses.OperationalConfigAddress.WriteAddress,
                        CoMoRequestFactory.BuildWriteRequest(writer, _requestType, GetSubType(input)));
                    // The count advances only after the write completes, so the next request
                    // starts where this one ended.
                    writer.AddTxByteCount(writer.GetNextTxByteCount());
                }
            }, OnDataReceivedAsync, this);

            // Dispatched after the answer has been checked; the listener receives the same input
            // that was written.
            Listeners.DispatchEvents(p => _onWritten(p, input));
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The answer is a single packet, so it is checked as sequence 0 and complete, and
            // false ends listening.
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }
    }
}
