/*
 * Turns byte arrays from a generic CoMo sensor into nameplate and trend-record objects.
 * BuildNameplate reads a 16-length asset type and then a checksum field. BuildMeasurements cuts a
 * buffer into 36-byte chunks and decodes each chunk with BuildTrend. Reads are strictly
 * positional, so the field order here must match the order in which the bytes were laid out.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Utils
{
    internal static class CoMoGenericDecoder
    {
        internal static CoMoGenericNameplate BuildNameplate(byte[] data)
        {
            CoMoGenericNameplate nameplate = new CoMoGenericNameplate();

            using (var reader = new BinaryReaderExt(data))
            {
                nameplate.AssetType = reader.ReadString(16);
                nameplate.Crc = reader.ReadAndVerifyCrc();
            }

            return nameplate;
        }

        internal static System.Collections.Generic.List<CoMoGenericTrendData> BuildMeasurements(byte[] data)
        {
            // Each byte goes to group index/36, so a 72-byte buffer yields two records from bytes
            // 0–35 and 36–71. GroupBy keeps first-seen order, so the records follow buffer order.
            // An empty buffer gives an empty list, and an 80-byte buffer leaves an 8-byte third
            // group.
            return data
                .Select((p, i) => new { Value = p, Index = i })
                .GroupBy(p => p.Index / 36, p => p.Value)
                .Select(b => BuildTrend(b.ToArray()))
                .ToList();
        }

        internal static CoMoGenericTrendData BuildTrend(byte[] data)
        {
            CoMoGenericTrendData measurements = new CoMoGenericTrendData();
            using (var reader = new BinaryReaderExt(data))
            {
                // Fields are read back to back with no offsets, so inserting, removing or
                // reordering a read shifts every field after it.
                measurements.DateTime = reader.ReadUInt32();
                measurements.VelocityRmsNB = reader.ReadAxisData();
                measurements.AccRmsNB = reader.ReadAxisData();
                measurements.KurtosisNB = reader.ReadAxisData();
                measurements.P2PNB = reader.ReadAxisData();
                // The half-precision value is widened to float for the model.
                measurements.SkinTemperature = (float)reader.ReadHalf();
                measurements.DataQuality = reader.ReadUInt32();
                // The checksum field is read last, after all the measurement fields.
                measurements.CrcField = reader.ReadAndVerifyCrc();
            }

            return measurements;
        }
    }
}
