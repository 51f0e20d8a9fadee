using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants
{
    /// <summary>
    /// Frame layout, little-endian: byte 0 = request type (RequestType), byte 1 = flags, then the
    /// payload. Requests carry flags 0. An answer repeats the request type; its flags hold the error
    /// bit (bit 0, the payload's first byte is then a SmartSensorErrorCode), the last-packet bit
    /// (bit 1) and the packet sequence number (bits 4-7, from 0, modulo 16).
    /// </summary>
    internal static class Frame
    {
        public const int HeaderSize = 2;
        public const byte ErrorFlag = 0x01;
        public const byte LastFlag = 0x02;

        /// <summary>
        /// The ATT overhead of a write, taken from the MTU.
        /// </summary>
        public const int AttOverhead = 3;

        public static int GetSequence(byte flags) => flags >> 4;

        public static byte[] BuildRequest(byte requestType, byte[] payload) => new byte[] { requestType, 0 }.Concat(payload ?? new byte[0]).ToArray();
    }
}
