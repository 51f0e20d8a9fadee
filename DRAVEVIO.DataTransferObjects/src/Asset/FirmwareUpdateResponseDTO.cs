/*
 * Tells whether a firmware update is available, its firmware ID and version, and whether it is
 * enforced.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class FirmwareUpdateResponseDTO : BaseDTO
    {
        public bool updateAvailable { get; set; }
        public int updateFirmwareID { get; set; }
        public string updateFirmwareVersion { get; set; }
        public bool updateEnforced { get; set; }
    }
}
