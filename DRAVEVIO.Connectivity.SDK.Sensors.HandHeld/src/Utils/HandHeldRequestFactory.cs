/*
 * Packs and unpacks the one-byte frame header; a request frame is that header, the subtype byte,
 * then any payload.
 */
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils
{
    /// <summary>
    /// Builds request frames in the layout described at HandHeldParameters.
    /// </summary>
    internal static class HandHeldRequestFactory
    {
        internal static byte[] Build(byte type, byte subType, bool isWrite, byte[] payload = null, int sequenceNumber = 0, bool isEot = true)
        {
            // Bit layout is type in bits 4–7, sequence in 2–3, end-of-transfer in 1 and write in
            // 0. Type 3, sequence 1, EOT and write give 0x37, and sequence 5 masks to 1.
            var header = (byte)((type << 4) | ((sequenceNumber & 0x03) << 2) | (isEot ? 0x02 : 0) | (isWrite ? 0x01 : 0));
            return new[] { header, subType }.Concat(payload ?? new byte[0]).ToArray();
        }

        internal static bool IsError(byte header) => (header & 0x01) == 1;

        internal static bool IsEot(byte header) => (header & 0x02) == 0x02;

        internal static int GetSequenceNumber(byte header) => (header >> 2) & 0x03;
    }
}
