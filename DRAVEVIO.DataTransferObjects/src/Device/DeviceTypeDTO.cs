/*
 * Pairs a device type's numeric ID with its DeviceType value.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceTypeDTO : BaseDTO
    {
        public int deviceTypeID { get; set; }
        public DeviceType deviceTypeName { get; set; }
    }
}
