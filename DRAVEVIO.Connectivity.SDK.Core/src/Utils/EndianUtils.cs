using System.Buffers.Binary;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    public static class EndianUtils
    {
        /// <summary>
        /// Reinterprets a value read in little-endian order as one stored in the given order.
        /// </summary>
        public static uint ChangeEndianRule(uint value, EndianRule rule)
        {
            return rule == EndianRule.BigEndian ? BinaryPrimitives.ReverseEndianness(value) : value;
        }
    }
}
