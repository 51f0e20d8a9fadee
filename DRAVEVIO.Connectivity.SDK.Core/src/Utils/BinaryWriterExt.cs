using System.IO;
using System.Text;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    /// <summary>
    /// A BinaryWriter over memory that writes multi-byte values in the given byte order.
    /// </summary>
    public class BinaryWriterExt : BinaryWriter
    {
        private readonly bool _bigEndian;

        public BinaryWriterExt(EndianRule rule = EndianRule.LittleEndian) : base(new MemoryStream())
        {
            _bigEndian = rule == EndianRule.BigEndian;
        }

        public byte[] ToArray() => ((MemoryStream)BaseStream).ToArray();

        /// <summary>
        /// Writes the ASCII text in a fixed-width field, cut or filled with zero bytes.
        /// </summary>
        public void Write(string value, int length) => Write((value ?? string.Empty).StringToBytes(length));

        public override void Write(short value) => WriteOrdered(System.BitConverter.GetBytes(value));
        public override void Write(ushort value) => WriteOrdered(System.BitConverter.GetBytes(value));
        public override void Write(int value) => WriteOrdered(System.BitConverter.GetBytes(value));
        public override void Write(uint value) => WriteOrdered(System.BitConverter.GetBytes(value));
        public override void Write(long value) => WriteOrdered(System.BitConverter.GetBytes(value));
        public override void Write(ulong value) => WriteOrdered(System.BitConverter.GetBytes(value));
        public override void Write(float value) => WriteOrdered(System.BitConverter.GetBytes(value));

        private void WriteOrdered(byte[] bytes)
        {
            if (_bigEndian)
                System.Array.Reverse(bytes);
            Write(bytes);
        }
    }
}
