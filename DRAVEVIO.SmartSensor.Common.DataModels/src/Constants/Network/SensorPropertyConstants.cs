/*
 * Defines the string keys for sensor device properties: chip and authentication IDs, BLE timing
 * and advertising, MAC, self-test interval, firmware-update enforcement and calibration values.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network
{
    public static class SensorPropertyConstants
    {
        //SENSOR PROPERTIES

        /// <summary>
        /// Corresponds to the name of ChipId Sensor Property
        /// </summary>
        public const string ChipId = "ChipID";
        public const string AuthenticationID = "AuthenticationID";
        public const string BleAlwaysOn = "BLEAlwaysON";
        public const string BleOnTime = "BLEOnTime";
        public const string BleOffTime = "BLEOffTime";
        /// <summary>
        /// The member name and the key string differ; lookups use the string "AdvertismentInterval"
        /// as written.
        /// </summary>
        public const string BleAdvInterval = "AdvertismentInterval";
        public const string MAC = "MAC";
        public const string SelfTestIntervalDay = "SelfTestIntervalDay";
        public const string EnforceFirmwareUpdate = "EnforceFirmwareUpdate";
        /// <summary>
        /// Members named Offset hold keys ending in CalibrationConstant or CalibrationOffset, and
        /// the "(Z)" is part of the key.
        /// </summary>
        public const string BatteryVoltageOffset = "BatteryVoltageCalibrationConstant";
        public const string CPUTemperatureOffset = "CPUTemperatureCalibrationOffset";
        public const string MEMSAccelerometerZOffset = "MEMSAccelerometerCalibrationConstant(Z)";
        public const string PiezoAccelerometerOffset = "PiezoAccelerometerCalibrationConstant(Z)";
    }
}
