/*
 * Firmware property DTOs share this required property type.
 */
using System.ComponentModel.DataAnnotations;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public abstract class FirmwarePropertyBaseDTO : BaseDTO
    {
        [Required]
        public FirmwarePropertyType propertyType { get; set; }

    }
}
