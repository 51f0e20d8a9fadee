/*
 * Version, details and target category shared by the software DTOs. The version is required and
 * capped at 20 characters by validation.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public abstract class DeviceSoftwareBaseDTO : BaseDTO
    {
        [Required]
        [MaxLength(20)]
        public string softwareVersion { get; set; }
        public string softwareDetails { get; set; }
        [Required]
        public int deviceCategoryID { get; set; }
    }
}
