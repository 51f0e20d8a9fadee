/*
 * Decodes the OG WirelessHART settings and measurement schedule records. Each method opens a
 * BinaryReaderExt over the bytes, reads the fields in the order the encoder writes them, and ends
 * with the checksum check.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils
{
    /// <summary>
    /// Reads the records CoMoOGEncoder writes.
    /// </summary>
    internal static class CoMoOGDecoder
    {
        internal static CoMoOGWirelessHartSettings BuildWirelessHartSettings(byte[] data)
        {
            using (var r = new BinaryReaderExt(data))
            {
                // The join key is read as JoinKeySize raw bytes and turned into a string with
                // ByteArrayToString, the reverse of the encoder's HexStringToByteArray. The tag
                // name then takes TagNameSize bytes.
                var settings = new CoMoOGWirelessHartSettings
                {
                    NetworkId = r.ReadUInt16(),
                    JoinKey = r.ReadBytes(CoMoOGParameters.JoinKeySize).ByteArrayToString(),
                    TagName = r.ReadString(CoMoOGParameters.TagNameSize)
                };
                r.ReadAndVerifyCrc();
                return settings;
            }
        }

        internal static CoMoOGMOSchedule BuildMOSchedule(byte[] data)
        {
            using (var r = new BinaryReaderExt(data))
            {
                // Layout: id byte, enabled flag, then interval and start delay as 32-bit unsigned
                // values, followed by the checksum.
                var schedule = new CoMoOGMOSchedule
                {
                    ScheduleId = r.ReadByte(),
                    IsEnabled = r.ReadBoolean(),
                    IntervalSeconds = r.ReadUInt32(),
                    StartDelaySeconds = r.ReadUInt32()
                };
                r.ReadAndVerifyCrc();
                return schedule;
            }
        }
    }
}
