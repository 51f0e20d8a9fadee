/*
 * Carries only the new comment text for updating an event log entry.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class EventLogUpdateRequest
    {
        public string Comment { get; set; }
    }
}
