/*
 * Request form of the measurement type settings, adding no fields.
 */
namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareMeasurementTypeRequestDTO : FirmwareMeasurementTypeBaseDTO
    {

    }
}
