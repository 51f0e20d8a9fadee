/*
 * Configuration request naming a device type and category by ID. Both are int, so Required cannot
 * catch an omitted value; it simply arrives as zero.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceConfigurationRequestDTO : DeviceConfigurationBaseDTO
    {
        [Required]
        public int deviceTypeID { get; set; }
        [Required]
        public int deviceCategoryID { get; set; }
    }
}
