namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Adds per-axis RMS thresholds and sample frequencies to the base tag configuration.
    /// </summary>
    public class CoMoExtendedTagConfig : CoMoTagConfig
    {
        /// <summary>
        /// X axis thereshold in [g]
        /// </summary>
        public byte RmsThrshldX { get; set; }

        /// <summary>
        /// Y axis thereshold in [g]
        /// </summary>
        public byte RmsThrshldY { get; set; }

        /// <summary>
        /// Z axis thereshold in [g]
        /// </summary>
        public byte RmsThrshldZ { get; set; }

        /// <summary>
        /// Acc Sample frequency in Hz
        /// </summary>
        public float AccSampFreq { get; set; }

        /// <summary>
        /// Mag Sample frequency in Hz
        /// </summary>
        public float MagSampFreq { get; set; }

    }
}
