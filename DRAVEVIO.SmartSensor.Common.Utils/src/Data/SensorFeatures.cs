/*
 * Gives sensor feature keys local names by aliasing SensorFeatureConstants. Because these are
 * constants, their values are compiled into every caller, so a changed source constant reaches
 * other assemblies only once they are rebuilt.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;

namespace DRAVEVIO.SmartSensor.Common.Utils.Data
{
    /// <summary>
    /// Sensor feature keys named after their values.
    /// </summary>
    public static class SensorFeatures
    {
        public const string AccelerometerRangeConfiguration = SensorFeatureConstants.AccelerometerRangeConfiguration;
        public const string BatteryMode = SensorFeatureConstants.BatteryMode;
        public const string BatteryPercentage = SensorFeatureConstants.BatteryPercentage;
        public const string ChannelConfiguration = SensorFeatureConstants.ChannelConfiguration;
        public const string EnableSpeedSync = SensorFeatureConstants.EnableSpeedSync;
        /// <summary>
        /// JoinKey and WirelessHART alias the WHNetwork keys under other names, so a search for
        /// WHNetworkJoinKey or WHNetworkID will not find uses made through this class.
        /// </summary>
        public const string JoinKey = SensorFeatureConstants.WHNetworkJoinKey;
        public const string MeasuredCurrent = SensorFeatureConstants.MeasuredCurrent;
        /// <summary>
        /// The request key is the MeasurementOnDemand constant, not one named after the request.
        /// </summary>
        public const string OnDemandDataCollectionRequest = SensorFeatureConstants.MeasurementOnDemand;
        public const string OnDemandDataCollectionResponseMessage = SensorFeatureConstants.OnDemandDataCollectionResponseMessage;
        public const string OperatingMode = SensorFeatureConstants.OperatingMode;
        public const string PowerSavingMode = SensorFeatureConstants.PowerSavingMode;
        public const string RawDataCollectionParameters = SensorFeatureConstants.RawDataCollectionParameters;
        public const string RawDataCollectionRequest = SensorFeatureConstants.RawDataCollectionRequest;
        public const string RawDataCollectionResponseMessage = SensorFeatureConstants.RawDataCollectionResponseMessage;
        public const string RunningStateCalibration = SensorFeatureConstants.RunningStateCalibration;
        /// <summary>
        /// Aliases MeasurementInterval; the Sensor prefix exists only here.
        /// </summary>
        public const string SensorMeasurementInterval = SensorFeatureConstants.MeasurementInterval;
        public const string SensorRSSIValue = SensorFeatureConstants.SensorRSSIValue;
        /// <summary>
        /// The WirelessHART name carries the network ID key itself.
        /// </summary>
        public const string WirelessHART = SensorFeatureConstants.WHNetworkID;
    }

    /// <summary>
    /// Feature keys of the master-slave speed synchronisation.
    /// </summary>
    public static class SensorFeatureType
    {
        /// <summary>
        /// Same value as SensorFeatures.EnableSpeedSync, so either name matches the same feature.
        /// </summary>
        public const string EnableSpeedSync = SensorFeatureConstants.EnableSpeedSync;
        public const string MasterMotorSensorIdentifier = SensorFeatureConstants.MasterMotorSensorIdentifier;
    }
}
