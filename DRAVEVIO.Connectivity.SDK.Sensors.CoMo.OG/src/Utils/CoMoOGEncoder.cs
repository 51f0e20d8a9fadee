/*
 * Builds the WirelessHART settings and measurement schedule records that CoMoOGDecoder reads,
 * writing the fields in the decoder's order.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils
{
    /// <summary>
    /// Little-endian records, each closed by a CRC over the bytes before it.
    /// </summary>
    internal static class CoMoOGEncoder
    {
        internal static byte[] EncodeWirelessHartSettings(CoMoOGWirelessHartSettings settings)
        {
            using (var w = new BinaryWriterExt())
            {
                w.Write(settings.NetworkId);
                // A null or empty join key becomes a zero-filled block of JoinKeySize bytes, so
                // the tag name still starts at its fixed offset. Otherwise the bytes decoded from
                // the hex string are written.
                w.Write(string.IsNullOrEmpty(settings.JoinKey) ? new byte[CoMoOGParameters.JoinKeySize] : settings.JoinKey.HexStringToByteArray());
                w.Write(settings.TagName, CoMoOGParameters.TagNameSize);
                // The checksum covers the bytes taken by this first ToArray; the second ToArray
                // returns them with the checksum included.
                w.Write(CoMoSensorUtils.ComputeChecksum(w.ToArray()));
                return w.ToArray();
            }
        }

        internal static byte[] EncodeMOSchedule(CoMoOGMOSchedule schedule)
        {
            using (var w = new BinaryWriterExt())
            {
                w.Write(schedule.ScheduleId);
                w.Write(schedule.IsEnabled);
                w.Write(schedule.IntervalSeconds);
                w.Write(schedule.StartDelaySeconds);
                w.Write(CoMoSensorUtils.ComputeChecksum(w.ToArray()));
                return w.ToArray();
            }
        }
    }
}
