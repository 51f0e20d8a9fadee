namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    /// <summary>
    /// One of the three rated operating points a motor nameplate holds.
    /// </summary>
    public class CoMoMotorConfiguration
    {
        public float Voltage { get; set; }

        public float Current { get; set; }

        public float Speed { get; set; }

        public float PowerFactor { get; set; }

        public float Power { get; set; }

        public float LineFrequency { get; set; }
    }
}
