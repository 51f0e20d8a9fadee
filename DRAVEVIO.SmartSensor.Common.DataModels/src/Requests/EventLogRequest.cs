/*
 * Selects event logs of one type within the organization given by its identifier.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class EventLogRequest
    {
        public EventLogType EventLogType { get; set; }

        public string OrganizationId { get; set; }
    }
}
