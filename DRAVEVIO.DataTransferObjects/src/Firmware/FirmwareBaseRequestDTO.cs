/*
 * Abstract base that gives firmware requests a firmware version string, so it cannot be created on
 * its own.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public abstract class FirmwareBaseRequestDTO : BaseDTO
    {
        public string firmwareVersion { get; set; }
    }
}
