/*
 * Abstract base that gives firmware responses a firmware version string, so it cannot be created
 * on its own.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public abstract class FirmwareBaseResponseDTO : BaseDTO
    {
        public string firmwareVersion { get; set; }
    }
}
