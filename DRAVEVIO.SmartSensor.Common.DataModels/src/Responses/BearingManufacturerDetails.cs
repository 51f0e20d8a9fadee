namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Manufacturer data for one bearing, extending Manufacturer with the bearing frequency
    /// factors.
    /// </summary>
    public class BearingManufacturerDetails : Manufacturer
    {
        /// <summary>
        /// Bearing ID
        /// </summary>
        public int BearingID { get; set; }
        /// <summary>
        /// BSF
        /// </summary>
        public double BSF { get; set; }
        /// <summary>
        /// BPFI
        /// </summary>
        public double BPFI { get; set; }
        /// <summary>
        /// BPFO
        /// </summary>
        public double BPFO { get; set; }
        /// <summary>
        /// The count indicates the actual number balls/rollers/rivals depending on the source of raceway.
        /// </summary>
        public double BearingCount { get; set; }
        /// <summary>
        /// Bearing Sealed
        /// </summary>
        public bool BearingSealed { get; set; }
    }
}
