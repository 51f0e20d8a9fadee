/*
 * Edit request that adds no fields to FirmwareBaseRequestDTO.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareEditRequestDTO : FirmwareBaseRequestDTO
    {
    }
}
