using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    /// <summary>
    /// The exchange on the hand-held's channel: raises the device's error answers and gathers
    /// records sent over several frames.
    /// </summary>
    internal abstract class HandHeldProcessor<TInput, TOutput, TListener> : CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, HandHeldError>
        where TListener : IHandHeldProcessorListener
    {
        private List<byte> _record;
        private int _sequenceNumber;

        protected HandHeldProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Runs the write and hands each answer (header, subtype, payload) to the handler until it
        /// returns false.
        /// </summary>
        protected Task ListenAsync(Func<Task> write, Func<byte, byte, byte[], bool> onFrame, TimeSpan? timeout = null)
        {
            return Transporter.ListenAsync(HandHeldParameters.Channel.ListenAddress, write, data => Task.FromResult(OnFrame(data, onFrame)), timeout);
        }

        /// <summary>
        /// Writes one request and waits for its single answer.
        /// </summary>
        protected Task RequestAsync(byte type, byte subType, byte[] payload = null)
        {
            return ListenAsync(() => WriteAsync(HandHeldRequestFactory.Build(type, subType, true, payload)), (header, sub, data) => false);
        }

        protected Task WriteAsync(byte[] frame) => Transporter.WriteToCharacteristicAsync(HandHeldParameters.Channel.WriteAddress, frame);

        /// <summary>
        /// Adds a frame's payload to the record; returns the record once its last frame arrived.
        /// </summary>
        protected byte[] CollectRecord(byte header, byte[] payload, int size)
        {
            _record = _record ?? new List<byte>();
            _record.AddRange(payload);
            if (HandHeldRequestFactory.GetSequenceNumber(header) != (_sequenceNumber++ & 0x03))
                ThrowErrorEvents(new HandHeldError(HandHeldErrorType.SequenceMismatch));
            if (HandHeldRequestFactory.IsEot(header) != (_record.Count >= size))
                ThrowErrorEvents(new HandHeldError(HandHeldErrorType.PacketSizeConflict));
            if (_record.Count < size)
                return null;
            var record = _record.ToArray();
            _record = null;
            _sequenceNumber = 0;
            return record;
        }

        private bool OnFrame(byte[] data, Func<byte, byte, byte[], bool> onFrame)
        {
            if (data.Length < 2)
                ThrowErrorEvents(new HandHeldError(HandHeldErrorType.InvalidResponse));
            if (HandHeldRequestFactory.IsError(data[0]))
            {
                var code = data.ElementAtOrDefault(2);
                ThrowErrorEvents(new HandHeldError(code == HandHeldParameters.ErrorNotSupported ? HandHeldErrorType.FeatureNotSupported : HandHeldErrorType.ResponseError, code));
            }
            return onFrame(data[0], data[1], data.Skip(2).ToArray());
        }
    }
}
