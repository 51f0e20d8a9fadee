/*
 * Upload request for device software. It requires the content and the file name on top of the base
 * version fields.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceSoftwareAddRequestDTO : DeviceSoftwareBaseDTO
    {
        [Required]
        public string softwareContent { get; set; }
        [Required]
        public string fileName { get; set; }
    }
}
