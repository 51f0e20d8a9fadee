namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils
{
    /// <summary>
    /// The header of an OTAU firmware file.
    /// </summary>
    public class OtauFileHeader
    {
        public byte HeaderVersion { get; set; }

        /// <summary>
        /// What the update clears: bit 0 trend data, bit 1 cumulative data, bit 2 tag config,
        /// bit 3 nameplate data.
        /// </summary>
        public byte EraseOptions { get; set; }

        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Size of the image after the header.
        /// </summary>
        public uint ImageSize { get; set; }
    }
}
