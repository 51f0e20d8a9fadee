/*
 * Request that replaces a sensor: its identifier and type ID, whether to update the subscription,
 * a firmware version, and configuration profile IDs whose entries may be null.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorReplaceRequestDTO : BaseDTO
    {
        public string sensorIdentifier { get; set; }
        public int sensorTypeId { get; set; }
        public bool updateSubscription { get; set; }
        public string firmwareVersion { get; set; }
        public IList<int?> configurationProfileIDs { get; set; }
    }
}
