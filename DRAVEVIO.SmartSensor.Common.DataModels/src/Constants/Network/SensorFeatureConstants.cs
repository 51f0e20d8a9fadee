namespace DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network
{
    /// <summary>
    /// ALL SENSOR FEATURES ARE CASE SENSITIVE
    /// </summary>
    public static class SensorFeatureConstants
    {
        /// <summary>
        /// key = PowerSavingMode
        /// </summary>
        public const string PowerSavingMode = "PowerSavingMode";

        /// <summary>
        /// key = PowerSavingConfiguration
        /// </summary>
        public const string PowerSavingConfiguration = "PowerSavingConfiguration";

        /// <summary>
        /// key = SensorSelfTest
        /// </summary>
        public const string SensorSelfTest = "SensorSelfTest";

        /// <summary>
        /// key = BatteryLevel
        /// </summary>
        public const string BatteryLevel = "BatteryLevel";

        /// <summary>
        /// key = BatteryPercentage
        /// </summary>
        public const string BatteryPercentage = "BatteryPercentage";

        /// <summary>
        /// key = ShockDetection
        /// </summary>
        public const string ShockDetection = "ShockDetection";

        /// <summary>
        /// key = OnDemandDataCollectionRequest
        /// </summary>
        public const string MeasurementOnDemand = "OnDemandDataCollectionRequest";

        /// <summary>
        /// key = OnDemandDataCollectionResponseMessage
        /// </summary>
        public const string OnDemandDataCollectionResponseMessage = "OnDemandDataCollectionResponseMessage";

        /// <summary>
        /// key = SensorMeasurementInterval
        /// </summary>
        public const string MeasurementInterval = "SensorMeasurementInterval";

        /// <summary>
        /// key = MeasuredCurrent
        /// </summary>
        public const string MeasuredCurrent = "MeasuredCurrent";

        /// <summary>
        /// key = EnableAuthentication
        /// </summary>
        public const string EnableAuthentication = "EnableAuthentication";

        /// <summary>
        /// key = ShaftRotationType
        /// </summary>
        public const string ShaftRotationType = "ShaftRotationType";

        /// <summary>
        /// key = BLEConnectionImprove
        /// </summary>
        public const string BLEConnectionImprove = "BLEConnectionImprove";

        /// <summary>
        /// key = SpeedDirectionCalibration
        /// </summary>
        public const string SpeedDirectionCalibration = "SpeedDirectionCalibration";

        /// <summary>
        /// key = EnableResetSensor
        /// </summary>
        public const string EnableFactoryResetSensor = "EnableResetSensor";

        /// <summary>
        /// key = EnableWriteSensorConfig
        /// </summary>
        public const string EnableReadWriteSensorConfig = "EnableWriteSensorConfig";

        /// <summary>
        /// key = EnableSpeedSync
        /// </summary>
        public const string EnableSpeedSync = "EnableSpeedSync";

        /// <summary>
        /// key = MasterMotorMAC. The MAC address of a master motor.
        /// </summary>
        public const string MasterMotorMAC = "MasterMotorMAC";

        /// <summary>
        /// key = MasterMotorSensorIdentifier
        /// </summary>
        public const string MasterMotorSensorIdentifier = "MasterMotorSensorIdentifier";

        /// <summary>
        /// key = AccelerometerRangeConfiguration
        /// </summary>
        public const string AccelerometerRangeConfiguration = "AccelerometerRangeConfiguration";

        /// <summary>
        /// key = RunningStateCalibration
        /// </summary>
        public const string RunningStateCalibration = "RunningStateCalibration";

        /// <summary>
        /// These keys have no summary; their values equal their names.
        /// </summary>
        public const string OperatingMode = "OperatingMode";

        public const string RMSSpeedOffset = "RMSSpeedOffset";

        public const string RMSSpeedSlope = "RMSSpeedSlope";

        ///<remarks>
        ///This feature is unique for WirelessHART devices.
        ///</remarks>
        ///<summary> 
        ///Key = WirelessHART
        ///</summary>
        public const string WHNetworkID = "WirelessHART";

        ///<remarks>
        ///This feature is unique for WirelessHART devices.
        ///</remarks>
        ///<summary> 
        ///Key = JoinKey
        ///</summary>
        public const string WHNetworkJoinKey = "JoinKey";

        ///<remarks>
        ///This feature is unique for WirelessHART devices.
        ///</remarks>
        ///<summary> 
        ///Key = TagName
        ///</summary>
        public const string WHNetworkTagName = "TagName";

        public const string BatteryMatrixConfiguration = "BatteryMatrixConfiguration";

        /// <summary>
        /// key = RawDataCollectionResponseMessage
        /// </summary>
        public const string RawDataCollectionResponseMessage = "RawDataCollectionResponseMessage";

        /// <summary>
        /// key = SensorRSSIValue
        /// </summary>
        public const string SensorRSSIValue = "SensorRSSIValue";

        /// <summary>
        /// key = DeviceModel
        /// </summary>
        public const string DeviceModelType = "DeviceModel";

        /// <summary>
        /// key = Protocol
        /// </summary>
        public const string MeasurementProtocol = "Protocol";

        /// <summary>
        /// key = Measurement
        /// </summary>
        public const string MeasurementType = "Measurement";

        /// <summary>
        /// key = SetCommissioningSettings
        /// </summary>
        public const string SetCommissioningSettings = "SetCommissioningSettings";

        /// <summary>
        /// key = EnablePurge
        /// </summary>
        public const string EnablePurge = "EnablePurge";

        /// <summary>
        /// key = EnableReplaceCartridge
        /// </summary>
        public const string EnableReplaceCartridge = "EnableReplaceCartridge";

        /// <summary>
        /// key = BatteryMode
        /// </summary>
        public const string BatteryMode = "BatteryMode";

        /// <summary>
        /// key = RawDataCollectionParameters
        /// </summary>
        public const string RawDataCollectionParameters = "RawDataCollectionParameters";

        /// <summary>
        /// Named TriAxis because a C# identifier cannot start with a digit; the key itself starts
        /// with 3.
        /// </summary>
        public const string TriAxisVibrationRawData = "3AxisVibrationRawData";

        /// <summary>
        /// key = WriteCalibrationSettingsCompleted
        /// </summary>
        public const string WriteCalibrationSettingsCompleted = "WriteCalibrationSettingsCompleted";

        /// <summary>
        /// key = SensorLogs
        /// </summary>
        public const string SensorLogs = "SensorLogs";

        /// <summary>
        /// key = ChannelConfiguration
        /// </summary>
        public const string ChannelConfiguration = "ChannelConfiguration";

        /// <summary>
        /// key = RawDataCollectionRequest
        /// </summary>
        public const string RawDataCollectionRequest = "RawDataCollectionRequest";

        /// <summary>
        /// key = RawDataCollectionResult
        /// </summary>
        public const string RawDataCollectionResult = "RawDataCollectionResult";
    }
}
