/*
 * An event log subtype's ID together with its internal name and its display name.
 */
namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogSubTypeResponseDTO : BaseDTO
    {
        public int eventLogSubTypeID { get; set; }
        public string eventLogSubTypeName { get; set; }
        public string eventlogSubTypeDisplayName { get; set; }
    }
}
