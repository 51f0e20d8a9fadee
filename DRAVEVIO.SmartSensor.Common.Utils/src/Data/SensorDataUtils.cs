using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.Utils.Data
{
    public static class SensorDataUtils
    {
        /// <summary>
        /// Firmware version assumed for a sensor whose version is known nowhere else.
        /// </summary>
        private const string DefaultFirmwareVersion = "1.0.0";

        /// <summary>
        /// Signal strength in dBm to distance: -60 and above is close, down to -75 medium, down to -90 far.
        /// </summary>
        public static SensorRange GetSensorRangeFrom(this float rssi) =>
            rssi >= -60 ? SensorRange.Close : rssi >= -75 ? SensorRange.Medium : rssi >= -90 ? SensorRange.Far : SensorRange.OutOfRange;

        public static string GetDefaultFirmwareVersion(SensorType sensorType) => DefaultFirmwareVersion;
    }
}
