/*
 * Fields shared by the device register and response DTOs. The six identity and version strings are
 * marked Required, so model validation rejects a request missing any of them. Category, type and
 * naming fields stay optional.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    public abstract class DeviceBaseDTO : BaseDTO
    {
        [Required]
        public string deviceUID { get; set; }
        [Required]
        public string manufacturer { get; set; }
        [Required]
        public string model { get; set; }
        [Required]
        public string osType { get; set; }
        [Required]
        public string osVersion { get; set; }
        [Required]
        public string appVersion { get; set; }
        /// <summary>
        /// Nullable, so a device may have no category at all.
        /// </summary>
        public int? deviceCategoryID { get; set; }
        public DeviceType deviceType { get; set; }
        public string description { get; set; }
        public string deviceName { get; set; }
        public string deviceCategoryName { get; set; }
    }
}
