/*
 * Validation result: whether the firmware is valid, its property values, and whether validation is
 * required.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareValidateResponseDTO : FirmwareBaseResponseDTO
    {
        public bool isValid { get; set; }
        public IList<FirmwarePropertyValueResponseDTO> firmwareProperties { get; set; }
        public bool isValidationRequired { get; set; }
    }
}
