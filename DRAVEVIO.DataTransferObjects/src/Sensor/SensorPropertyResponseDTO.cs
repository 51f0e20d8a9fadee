/*
 * Describes a sensor property by key, name and data type string; SensorPropertyValueResponseDTO
 * extends it with a value.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorPropertyResponseDTO : BaseDTO
    {
        public string propertyKey { get; set; }
        public string propertyName { get; set; }
        public string propertyDataType { get; set; }
    }
}
