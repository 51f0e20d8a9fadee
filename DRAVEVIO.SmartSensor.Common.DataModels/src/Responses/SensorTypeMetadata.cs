/*
 * Metadata for a sensor type: its id, name and description, plus lists of configuration profile,
 * sensor property and sensor feature metadata.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class SensorTypeMetadata
    {
        public int SensorTypeID { get; set; }
        public string SensorTypeName { get; set; }

        public string Description { get; set; }

        public List<ConfigurationProfileMetadata> ConfigurationProfiles { get; set; }

        public List<SensorPropertyMetadata> SensorProperties { get; set; }

        public List<SensorFeatureMetadata> SensorFeatures { get; set; }

    }
}
