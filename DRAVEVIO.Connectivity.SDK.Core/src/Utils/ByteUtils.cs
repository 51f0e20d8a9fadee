/*
 * Bit-field and byte-order helpers for decoding device data.
 */
using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    /// <summary>
    /// Bit and byte helpers; bit index 0 is the least significant bit.
    /// </summary>
    public static class ByteUtils
    {
        /// <summary>
        /// Example: GetBit(0b0000_0100, 2) shifts right by 2, leaving 1, so it returns true.
        /// </summary>
        public static bool GetBit(byte value, int index) => ((value >> index) & 1) == 1;

        public static bool GetBit(ushort value, int index) => ((value >> index) & 1) == 1;

        public static bool GetBit(uint value, int index) => ((value >> index) & 1) == 1;

        /// <summary>
        /// Example: 0b1011_0110 with start 4 and count 3 shifts to 0b1011, which the mask 0b111
        /// cuts to 0b011 = 3.
        /// </summary>
        public static byte GetBitsValue(this byte value, int start, int count) => (byte)((value >> start) & ((1 << count) - 1));

        public static void SetBitsValue(ref byte value, int start, int count, int bitsValue)
        {
            var mask = ((1 << count) - 1) << start;
            // Clears the field, then ORs in the new value; bits of bitsValue beyond count are cut
            // off by the mask. Example: value 0xFF, start 2, count 2 and bitsValue 1 give
            // 0b1111_0111.
            value = (byte)((value & ~mask) | ((bitsValue << start) & mask));
        }

        /// <summary>
        /// Only the first two bytes are used.
        /// </summary>
        public static ushort ToUShort(this byte[] data, EndianRule rule) => (ushort)ToUInt32(data.Take(2).ToArray(), rule);

        public static uint ToUInt32(this byte[] data, EndianRule rule)
        {
            var bytes = rule == EndianRule.BigEndian ? data.Reverse() : data;
            // Byte i, taken after the optional reversal, is shifted left by 8·i. So little-endian
            // {0x34, 0x12} gives 0x1234.
            return bytes.Select((b, i) => (uint)b << (8 * i)).Aggregate(0u, (a, b) => a | b);
        }

        /// <summary>
        /// A null array returns null.
        /// </summary>
        public static byte[] GetReversedBytes(this byte[] data) => data?.Reverse().ToArray();
    }
}
