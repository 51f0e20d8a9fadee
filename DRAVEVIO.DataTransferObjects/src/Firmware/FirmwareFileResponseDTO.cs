/*
 * Firmware file returned as a name and content, together with a flashloader's version and content.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareFileResponseDTO : BaseDTO
    {
        public string fileName { get; set; }
        public string firmwareContent { get; set; }
        public string flashloaderVersion { get; set; }
        public string flashloaderContent { get; set; }
    }
}
