/*
 * Adds a sensor type to a subscription level.
 */
using DRAVEVIO.DataTransferObjects.SensorType;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class SubscriptionWithSensorTypeDTO : SubscriptionDTO
    {
        public SensorTypeDTO sensorType { get; set; }
    }
}
