namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    /// <summary>
    /// The rated values of the machine the hand-held measures.
    /// </summary>
    public class HandHeldNameplate
    {
        public float Voltage { get; set; }

        public float Current { get; set; }

        public float Speed { get; set; }

        public float Power { get; set; }

        public float LineFrequency { get; set; }
    }
}
