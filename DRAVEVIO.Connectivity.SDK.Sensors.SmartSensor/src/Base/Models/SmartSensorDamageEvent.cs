namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// One recorded shock: when, and its RMS acceleration per axis (g).
    /// </summary>
    public class SmartSensorDamageEvent
    {
        public uint Timestamp { get; set; }

        public float AccRmsX { get; set; }

        public float AccRmsY { get; set; }

        public float AccRmsZ { get; set; }
    }
}
