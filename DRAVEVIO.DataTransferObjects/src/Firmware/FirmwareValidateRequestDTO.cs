/*
 * Submits firmware content and a sensor type ID for validation; both are required.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareValidateRequestDTO : FirmwareBaseRequestDTO
    {
        [Required]
        public string firmwareContent { get; set; }
        [Required]
        public int sensorTypeID { get; set; }
    }
}
