/*
 * Update request carrying a comment and a closing reason for several event log IDs.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogListUpdateRequestDTO : EventLogUpdateRequestDTO
    {
        public IList<long> eventLogIDList { get; set; }
    }
}
