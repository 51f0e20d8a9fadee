namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    public class CoMoPumpNameplate
    {
        public float Voltage { get; set; }

        public float Current { get; set; }

        public float Speed { get; set; }

        public float Power { get; set; }

        public float Frequency { get; set; }

        public float RatedFlow { get; set; }

        public float HeadPressure { get; set; }

        public float MaximumPressure { get; set; }

        public byte NumberOfBlades { get; set; }

        public string Model { get; set; }

        /// <summary>
        /// Set only when the sensor reported that no nameplate exists.
        /// </summary>
        public bool NoNameplateSet { get; internal set; }
    }
}
