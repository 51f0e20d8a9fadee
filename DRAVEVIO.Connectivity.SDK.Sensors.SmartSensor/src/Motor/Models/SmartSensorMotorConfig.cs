namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// One of the three rated operating points a motor nameplate holds.
    /// </summary>
    public class SmartSensorMotorConfig
    {
        public float Voltage { get; set; }

        public float Current { get; set; }

        /// <summary>
        /// Rated speed in rpm.
        /// </summary>
        public float Speed { get; set; }

        public float PowerFactor { get; set; }

        public float Power { get; set; }

        public float LineFrequency { get; set; }
    }
}
