namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models
{
    /// <summary>
    /// The nameplate a pump sensor keeps: the pump's rated values and build.
    /// </summary>
    public class PumpSensorNameplate
    {
        public float Voltage { get; set; }

        public float Current { get; set; }

        public float Speed { get; set; }

        public float Power { get; set; }

        public float Frequency { get; set; }

        public PumpType Type { get; set; }

        /// <summary>
        /// At most 20 characters.
        /// </summary>
        public string Model { get; set; }

        public byte NumberOfBlades { get; set; }

        public float RatedFlow { get; set; }

        public float MaximumPressure { get; set; }

        public float MaximumFluidTempreture { get; set; }

        public float HeadPressure { get; set; }

        public SpeedControlType MotorType { get; set; }
    }
}
