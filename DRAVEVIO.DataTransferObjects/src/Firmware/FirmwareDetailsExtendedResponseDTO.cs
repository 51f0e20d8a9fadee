/*
 * Firmware details extended with the version string and its sensor type.
 */
using System.ComponentModel.DataAnnotations;
using DRAVEVIO.DataTransferObjects.SensorType;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareDetailsExtendedResponseDTO : FirmwareDetailsResponseDTO
    {
        public string firmwareVersion { get; set; }
        public SensorTypeDTO sensorType { get; set; }
    }
}
