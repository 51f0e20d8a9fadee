/*
 * Response form that inherits both the property type and the untyped value from the request DTO.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwarePropertyValueResponseDTO : FirmwarePropertyRequestDTO
    {
    }
}
