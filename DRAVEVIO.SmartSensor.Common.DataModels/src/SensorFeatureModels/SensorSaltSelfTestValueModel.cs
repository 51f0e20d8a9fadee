/*
 * Holds a TimeSetting schedule plus readings: a signed-byte minimum and maximum temperature from
 * -128 to 127, a ushort BatteryLevel and PurgeCount, float dispense values, a version string and
 * two nullable DateTimes.
 */
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class SensorSaltSelfTestValueModel
    {
        public SALTLubricationScheduleValueModel TimeSetting { get; set; }

        public sbyte MinimumTemperature { get; set; }

        public sbyte MaximumTemperature { get; set; }

        public ushort BatteryLevel { get; set; }

        public sbyte Rssi { get; set; }

        public ushort PurgeCount { get; set; }

        public float OverallDispenseValue { get; set; }

        public float DispenseValue { get; set; }

        public string SWVersion { get; set; }

        public DateTime? LastExchange { get; set; }

        public DateTime? NextExchange { get; set; }
    }
}
