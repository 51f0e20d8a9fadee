/*
 * Decodes CoMo sensor fields from a BinaryReaderExt: a CRC that is read and checked, time-index
 * bytes expanded into bit arrays, and three-axis half-precision samples.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions
{
    internal static class BinaryReaderExtensions
    {
        public static ushort ReadAndVerifyCrc(this BinaryReaderExt binaryReader)
        {
            // Passes three callbacks to the generic overload: read the CRC as a UInt16, check it
            // with CoMoSensorUtils.ValidateChecksum, and build a ChecksumMismatch
            // SensorErrorException for a mismatch.
            return binaryReader.ReadAndVerifyCrc(
                p => p.ReadUInt16(),
                (crc, bytes) => CoMoSensorUtils.ValidateChecksum(bytes, crc),
                () => new SensorErrorException(new CoMoError(CoMoErrorType.ChecksumMismatch)));
        }

        internal static int[] ReadTimeIndexData(this BinaryReaderExt reader)
        {
            byte[] rawData = reader.ReadBytes(3);
            return BuildTimeIndexData(rawData);
        }

        internal static int[] ReadTimeIndexData_5_4_1(this BinaryReaderExt reader)
        {
            // The bytes are reversed before expansion, so if they are read as A B C D, the bits
            // come from D, C, B, then A.
            IEnumerable<byte> rawData = reader.ReadBytes(4).Reverse();
            return BuildTimeIndexData(rawData);
        }

        private static int[] BuildTimeIndexData(IEnumerable<byte> rawData)
        {
            int[] result = rawData.SelectMany(CoMoDecoder.GetBits).ToArray();
            return result;
        }

        internal static AxisData ReadAxisData(this BinaryReaderExt reader)
        {
            // An object initializer assigns in textual order, so the stream is read Y, then X,
            // then Z; reordering these lines would swap the axes.
            return new AxisData
            {
                Y = (float)reader.ReadHalf(),
                X = (float)reader.ReadHalf(),
                Z = (float)reader.ReadHalf()
            };
        }
    }
}
