/*
 * Firmware details by ID and path, listing the measurement types, sensor features and property
 * values defined for it.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareDetailsResponseDTO : BaseDTO
    {
        public int firmwareID { get; set; }
        public string firmwarePath { get; set; }
        public IList<FirmwareMeasurementTypeResponseDTO> measurementTypes { get; set; }
        public IList<FirmwareSensorFeatureResponseDTO> sensorFeatures { get; set; }
        public IList<FirmwarePropertyValueResponseDTO> firmwareProperties { get; set; }
    }
}
