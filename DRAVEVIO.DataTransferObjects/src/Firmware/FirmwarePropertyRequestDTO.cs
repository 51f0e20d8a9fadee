/*
 * Pairs a firmware property type with a required value of any type.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwarePropertyRequestDTO : FirmwarePropertyBaseDTO
    {
        [Required]
        public object propertyValue { get; set; }
    }
}
