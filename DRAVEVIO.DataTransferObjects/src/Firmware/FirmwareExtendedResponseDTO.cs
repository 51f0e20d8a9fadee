/*
 * Firmware response extended with the firmware's property values.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareExtendedResponseDTO : FirmwareResponseDTO
    {
        public IList<FirmwarePropertyValueResponseDTO> firmwareProperties { get; set; }
    }
}
