using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants
{
    internal static class SensorParameters
    {
        private const int BytesPerSample = 2;
        private const int SamplesPerAxis = 2048;
        private const int SamplesPerAxisFrom4_0_0 = 4096;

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
