/*
 * Describes a replacement sensor by identifier, type and firmware, whether to update the
 * subscription, and nullable configuration profile ids.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class SensorReplaceRequest
    {
        public string SensorIdentifier { get; set; }

        public int SensorTypeId { get; set; }

        public bool UpdateSubscription { get; set; }

        public string FirmwareVersion { get; set; }

        public IList<int?> ConfigurationProfileIDs { get; set; }
    }
}
