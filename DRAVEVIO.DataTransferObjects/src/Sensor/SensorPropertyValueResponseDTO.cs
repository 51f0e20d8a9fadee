/*
 * Adds a string value, a visibility flag and a sequence number to a sensor property description.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorPropertyValueResponseDTO : SensorPropertyResponseDTO
    {
        public string propertyValue { get; set; }
        public bool propertyIsVisible { get; set; }
        public int propertyKeySequenceNo { get; set; }
    }
}
