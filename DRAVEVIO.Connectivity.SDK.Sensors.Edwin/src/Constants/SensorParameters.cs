using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants
{
    internal static class SensorParameters
    {
        private const int BytesPerSample = 2;
        private const int SamplesPerAxis = 2048;
        private const int SamplesPerAxisFrom4_0_0 = 4096;

        /// <summary>
        /// The passkey is written as four ASCII digits; the sensor answers one byte, 1 if it took it.
        /// </summary>
        public const int PasskeyLength = 4;
        public const byte PasskeyAccepted = 1;

        /// <summary>
        /// The nameplate record: the bearing part number (ASCII, zero-filled), the nominal speed
        /// (ushort) and the operating mode (byte).
        /// </summary>
        public const int NameplatePartNumberLength = 32;
        public const int NameplateLength = NameplatePartNumberLength + 3;

        /// <summary>
        /// The byte count of one raw data record: firmware 4.0.0 doubles the samples, and a
        /// three-axis read carries three axes.
        /// </summary>
        public static int GetRawDataSize(string firmware, bool isTriAxis)
        {
            var samples = (EdwinVersion)firmware >= FirmwareVersions.Ver4_0_0 ? SamplesPerAxisFrom4_0_0 : SamplesPerAxis;
            return samples * BytesPerSample * (isTriAxis ? 3 : 1);
        }
    }
}
