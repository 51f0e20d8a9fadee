/*
 * Describes a sensor feature type by its name, key and data type name.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class SensorFeatureMetadata
    {
        public string FeatureTypeName { get; set; }

        public string FeatureTypeKey { get; set; }

        public string FeatureDataType { get; set; }
    }
}
