namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// Turns speed synchronisation with a motor sensor on or off from a given time.
    /// </summary>
    public class SmartSensorSpeedSync
    {
        public bool Enable { get; set; }

        /// <summary>
        /// The motor sensor's MAC address, e.g. "C0:4B:00:00:00:01"; may be null when disabling.
        /// </summary>
        public string MotorSensorMAC { get; set; }

        public SpeedSyncSensorType SensorType { get; set; }

        /// <summary>
        /// Unix time in seconds from which the setting applies.
        /// </summary>
        public int Timestamp { get; set; }
    }
}
