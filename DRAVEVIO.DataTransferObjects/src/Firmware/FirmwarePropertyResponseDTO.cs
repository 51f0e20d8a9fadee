/*
 * Response carrying only the property type, without a value.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwarePropertyResponseDTO : FirmwarePropertyBaseDTO
    {
    }
}
