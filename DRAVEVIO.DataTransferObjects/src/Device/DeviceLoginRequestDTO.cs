/*
 * Login request binding a user name and password to a device UID; all three are required.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public class DeviceLoginRequestDTO : BaseDTO
    {
        [Required]
        public string userName { get; set; }
        [Required]
        public string password { get; set; }
        [Required]
        public string deviceUID { get; set; }
    }
}
