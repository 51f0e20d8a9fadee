/*
 * A sensor type's enum ID, name and description; the enum is qualified because, inside this
 * namespace, a bare SensorType names the enclosing namespace.
 */
namespace DRAVEVIO.DataTransferObjects.SensorType
{
    public class SensorTypeDTO : BaseDTO
    {
        public Enumerations.SensorType sensorTypeID { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }
}
