/*
 * Fields shared by the event log add and response DTOs: asset ID, event type and description.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogBaseDTO : BaseDTO
    {
        public int assetID { get; set; }
        public EventLogType eventTypeID { get; set; }
        public string eventLogDescription { get; set; }
    }
}
