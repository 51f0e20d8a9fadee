/*
 * Sensor feature kinds coded 0 to 23 with no gaps, with Undefined as the default 0. The string
 * converter makes JSON carry the member name, so a rename changes both what is written and what
 * can be read back.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SensorFeatureType
    {
        Undefined   = 0,

        PowerSavingMode = 1,         

        ShockDetection = 2, 

        SensorSelfTest = 3,

        RawDataCollectionRequest = 4,

        RawDataCollectionParameters = 5,

        RawDataCollectionResult = 6,

        SensorMeasurementInterval = 7,

        BatteryPercentage = 8,

        PowerSavingConfiguration = 9,

        BLEConnectionImprove = 10,

        RawDataCollectionCSV = 11,

        RMSSpeed_CalculationInput = 12,

        RMSSpeedSlope = 13,

        RMSSpeedOffset = 14,

        RunningStateCalibration = 15,

        BatteryMatrixConfiguration = 16,

        SensorRSSIValue = 17,

        OnDemandDataCollectionRequest = 18,

        OnDemandDataCollectionResponseMessage = 19,

        SensorLogs = 20,

        BatteryMode = 21,

        NetworkConnectivity = 22,

        /// <summary>
        /// ChannelConfiguration holds the highest code, 23, and an appended member must not reuse
        /// any existing number.
        /// </summary>
        ChannelConfiguration = 23
    }

}
