/*
 * Request for one sensor, given by unique ID, identifier and numeric type ID, that carries its
 * list of feature values.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorFeatureRequestDTO : BaseDTO
    {
        public string uniqueId { get; set; }
        public string sensorIdentifier { get; set; }
        public int sensorTypeId { get; set; }
        public IList<SensorFeatureValueResponseDTO> features { get; set; }
    }
}
