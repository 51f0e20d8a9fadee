/*
 * Metadata for one sensor type, using a plain int ID rather than the enum, with its name,
 * description, configuration profiles, property descriptions and feature descriptions.
 */
using DRAVEVIO.DataTransferObjects.Sensor;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.SensorType
{
    public class SensorTypeMetadataDTO : BaseDTO
    {
        public int sensorTypeID { get; set; }
        public string sensorTypeName { get; set; }
        public string description { get; set; }
        public IList<ConfigurationProfileDTO> configurationProfiles { get; set; }
        public IList<SensorPropertyResponseDTO> sensorProperties { get; set; }
        public IList<SensorFeatureResponseDTO> sensorFeatures { get; set; }
    }
}
