namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Bytes alone cannot be decoded; RequestParameters is needed to know the channel layout.
    /// </summary>
    public class CoMoRawData
    {
        /// <summary>
        /// Raw data bytes
        /// </summary>
        public byte[] Bytes { get; set; }

        /// <summary>
        /// Used to determine if bytes contains single channel or dual channel data
        /// </summary>
        public CoMoRawDataRequest RequestParameters { get; set; }
    }
}
