/*
 * Tracks progress through a byte buffer sent in fixed-size chunks, giving each chunk's length,
 * end-of-transmission flag and sequence number.
 */
using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers
{
    internal class CoMoWriter
    {
        private readonly int _packetSize;

        internal byte[] Data { get; }
        internal int TxByteCount { get; private set; }

        public CoMoWriter(byte[] data, int maximumPayloadSize)
        {
            // Chunk size is the given payload size minus 5; 23 gives 18, so 40 bytes go out as 18,
            // 18 and 4.
            _packetSize = maximumPayloadSize - 3 - 2;

            if (data == null || !data.Any()) throw new ArgumentException(nameof(data));

            Data = data;
            TxByteCount = 0;
        }

        internal int GetNextTxByteCount()
        {
            if (TxByteCount + _packetSize < Data.Length)
            {
                return _packetSize;
            }

            return Data.Length - TxByteCount;
        }

        /// <summary>
        /// Both values come from the count before the current chunk; for 40 bytes in chunks of 18
        /// the flag is 1 only at offset 36, and sequence numbers run 0, 1, 2, wrapping after 3.
        /// </summary>
        internal byte GetEot() => Convert.ToByte(TxByteCount + _packetSize >= Data.Length);
        internal byte GetSequenceNumber() => (byte)((TxByteCount / _packetSize) % 4);
        internal void AddTxByteCount(int count) => TxByteCount += count;

        internal bool IsComplete() => TxByteCount >= Data.Length;
    }
}
