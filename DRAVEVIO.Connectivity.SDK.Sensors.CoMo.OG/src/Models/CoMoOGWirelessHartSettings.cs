namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models
{
    /// <summary>
    /// The WirelessHART network the sensor joins.
    /// </summary>
    public class CoMoOGWirelessHartSettings
    {
        public ushort NetworkId { get; set; }

        /// <summary>
        /// The 128-bit join key as 32 hex characters.
        /// </summary>
        public string JoinKey { get; set; }

        public string TagName { get; set; }
    }
}
