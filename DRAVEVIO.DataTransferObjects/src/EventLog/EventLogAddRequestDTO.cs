/*
 * Event log creation request: the base event fields plus a subtype ID.
 */
namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogAddRequestDTO : EventLogBaseDTO
    {
        public int eventLogSubTypeID { get; set; }
    }
}
