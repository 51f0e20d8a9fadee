/*
 * Configuration response that adds the device type and an optional category, with the category
 * name kept beside its ID.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceConfigurationResponseDTO : DeviceConfigurationBaseDTO
    {
        public DeviceType deviceType { get; set; }
        public int? deviceCategoryID { get; set; }
        public string deviceCategoryName { get; set; }
    }
}
