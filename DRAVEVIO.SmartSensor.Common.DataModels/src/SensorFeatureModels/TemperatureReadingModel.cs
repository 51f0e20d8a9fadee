/*
 * Three nullable uint counters for failed, successful and timed-out readings.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class TemperatureReadingModel
    {
        public uint? FailedReadings { get; set; }

        public uint? SuccessfullReadings { get; set; }

        public uint? TimeoutReadings { get; set; }
    }
}
