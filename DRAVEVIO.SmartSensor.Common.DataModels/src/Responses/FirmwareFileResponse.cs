namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Firmware file
    /// </summary>
    public class FirmwareFileResponse
    {
        /// <summary>
        /// Get or Set the firmware id
        /// </summary>
        public int FirmwareId { set; get; }

        /// <summary>
        /// Get or set the firmware filename
        /// </summary>
        public string FileName { set; get; }

        /// <summary>
        /// Get or set the firmware content included
        /// </summary>
        public string FirmwareContent { set; get; }

        /// <summary>
        /// Get or set the firmware flash reader file version 
        /// </summary>
        public string FlashloaderVersion { get; set; }

        /// <summary>
        /// Get or set the flash reader file content
        /// </summary>
        public string FlashloaderContent { get; set; }
    }
}
