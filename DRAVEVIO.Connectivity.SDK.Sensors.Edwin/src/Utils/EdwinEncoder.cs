/*
 * Builds the byte payloads the processors write: the passkey fixed at PasskeyLength, the time as a
 * 32-bit value, and the nameplate in the order BuildNameplate reads it.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils
{
    /// <summary>
    /// Encodes what the app writes to the sensor, little-endian as the sensor's records.
    /// </summary>
    internal static class EdwinEncoder
    {
        public static byte[] EncodePasskey(string passkey) => passkey.StringToBytes(SensorParameters.PasskeyLength);

        public static byte[] EncodeTime(long epochSeconds)
        {
            using (var writer = new BinaryWriterExt())
            {
                // The cast keeps only the low 32 bits in an unchecked context, so values beyond
                // the uint range wrap instead of failing.
                writer.Write((uint)epochSeconds);
                return writer.ToArray();
            }
        }

        public static byte[] EncodeNameplate(EdwinNameplate nameplate)
        {
            using (var writer = new BinaryWriterExt())
            {
                // Part number at NameplatePartNumberLength, then the UInt16 speed, then the mode
                // as its byte value.
                writer.Write(nameplate.PartNumber, SensorParameters.NameplatePartNumberLength);
                writer.Write(nameplate.NominalSpeed);
                writer.Write((byte)nameplate.OperatingMode);
                return writer.ToArray();
            }
        }
    }
}
