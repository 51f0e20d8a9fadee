using System;
using System.IO;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils.Binary
{
    /// <summary>
    /// A BinaryReader over a byte array that reads multi-byte values in the given byte order.
    /// </summary>
    public class BinaryReaderExt : BinaryReader
    {
        private readonly byte[] _data;
        private readonly bool _bigEndian;

        public BinaryReaderExt(byte[] data, EndianRule rule = EndianRule.LittleEndian) : base(new MemoryStream(data))
        {
            _data = data;
            _bigEndian = rule == EndianRule.BigEndian;
        }

        public override short ReadInt16() => BitConverter.ToInt16(ReadOrdered(2));
        public override ushort ReadUInt16() => BitConverter.ToUInt16(ReadOrdered(2));
        public override int ReadInt32() => BitConverter.ToInt32(ReadOrdered(4));
        public override uint ReadUInt32() => BitConverter.ToUInt32(ReadOrdered(4));
        public override long ReadInt64() => BitConverter.ToInt64(ReadOrdered(8));
        public override ulong ReadUInt64() => BitConverter.ToUInt64(ReadOrdered(8));
        public override float ReadSingle() => BitConverter.ToSingle(ReadOrdered(4));
        public override Half ReadHalf() => BitConverter.ToHalf(ReadOrdered(2));

        /// <summary>
        /// Reads ASCII text from a fixed-width field, dropping the zero bytes that fill it.
        /// </summary>
        public string ReadString(int length) => StringUtils.ToString(ReadBytes(length)).TrimEnd('\0');

        /// <summary>
        /// Reads a checksum and verifies it over every byte read before it; throws the given
        /// exception on a mismatch.
        /// </summary>
        public T ReadAndVerifyCrc<T>(Func<BinaryReaderExt, T> read, Func<T, byte[], bool> verify, Func<Exception> error)
        {
            var covered = _data.Take((int)BaseStream.Position).ToArray();
            var crc = read(this);
            if (!verify(crc, covered))
                throw error();
            return crc;
        }

        private byte[] ReadOrdered(int count)
        {
            var bytes = ReadBytes(count);
            if (bytes.Length < count)
                throw new EndOfStreamException();
            if (_bigEndian)
                Array.Reverse(bytes);
            return bytes;
        }
    }
}
