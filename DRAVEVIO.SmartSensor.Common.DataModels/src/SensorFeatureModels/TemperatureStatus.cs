/*
 * Five nullable uints: a maximum and its timestamp, then one value each for the ranges named below
 * 50, 50 to 65 and over 65.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class TemperatureStatus
    {
        public uint? MaxTemperature { get; set; }

        public uint? MaxTemperatureTimestamp { get; set; }

        public uint? TempRangeLess50 { get; set; }

        public uint? TempRange50_65 { get; set; }

        public uint? TempRangeOver65 { get; set; }
    }
}
