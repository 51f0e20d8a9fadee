using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    /// <summary>
    /// Builds requests in the layout described at RequestType.
    /// </summary>
    internal static class CoMoRequestFactory
    {
        internal static byte[] BuildReadRequest(byte type, byte subType = 0, byte[] payload = null) => Build(type, subType, false, 0, true, payload);

        internal static byte[] BuildWriteRequest(byte[] payload, byte type, byte subType) => Build(type, subType, true, 0, true, payload);

        internal static byte[] BuildWriteRequest(byte type, byte subType) => BuildWriteRequest(new byte[0], type, subType);

        /// <summary>
        /// The next packet of a multi-packet write, with the writer's sequence number and end flag.
        /// </summary>
        internal static byte[] BuildWriteRequest(CoMoWriter writer, byte type, byte subType)
        {
            var packet = writer.Data.Skip(writer.TxByteCount).Take(writer.GetNextTxByteCount()).ToArray();
            return Build(type, subType, true, writer.GetSequenceNumber(), writer.GetEot() == 1, packet);
        }

        internal static byte[] BuildSimultaneousRawDataRequest(CoMoWriter writer) => BuildWriteRequest(writer, RequestType.SimultaneousRawData, 0);

        internal static byte[] BuildTrendOnDemandRequest() => BuildReadRequest(RequestType.TrendOnDemand);

        /// <summary>
        /// Asks for the trend records after the given Unix time (seconds, little-endian).
        /// </summary>
        internal static byte[] BuildReadTrendDataRequest(uint lastMeasurementTimestamp) => BuildReadRequest(RequestType.Trend, 0, BitConverter.GetBytes(lastMeasurementTimestamp));

        private static byte[] Build(byte type, byte subType, bool isWrite, int sequenceNumber, bool isEot, byte[] payload)
        {
            var header = (byte)((type << 4) | ((sequenceNumber & 0x03) << 2) | (isEot ? 0x02 : 0) | (isWrite ? 0x01 : 0));
            return new[] { header, subType }.Concat(payload ?? new byte[0]).ToArray();
        }
    }
}
