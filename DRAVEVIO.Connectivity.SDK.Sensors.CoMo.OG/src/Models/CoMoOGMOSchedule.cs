namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models
{
    /// <summary>
    /// A measurement schedule of the sensor.
    /// </summary>
    public class CoMoOGMOSchedule
    {
        public byte ScheduleId { get; set; }

        public bool IsEnabled { get; set; }

        public uint IntervalSeconds { get; set; }

        public uint StartDelaySeconds { get; set; }

        /// <summary>
        /// Schedule 0: temperature every hour, from now.
        /// </summary>
        public static CoMoOGMOSchedule DefaultTemperatureSchedule => new CoMoOGMOSchedule { ScheduleId = 0, IsEnabled = true, IntervalSeconds = 3600 };
    }
}
