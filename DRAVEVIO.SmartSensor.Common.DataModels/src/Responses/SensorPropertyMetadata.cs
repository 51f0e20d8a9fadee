/*
 * Describes a sensor property by its key, display name and data type name.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class SensorPropertyMetadata
    {
        public string PropertyKey { get; set; }

        public string PropertyName { get; set; }

        public string PropertyDataType { get; set; }
    }
}
