/*
 * Registration request; it adds nothing to DeviceBaseDTO's fields and required checks.
 */
namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceRegisterRequestDTO : DeviceBaseDTO
    {

    }
}
