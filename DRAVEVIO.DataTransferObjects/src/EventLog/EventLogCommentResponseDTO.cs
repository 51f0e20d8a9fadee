/*
 * A stored comment with its timestamp, user ID and user name; all three are nullable.
 */
using System;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogCommentResponseDTO : EventLogCommentBaseDTO
    {
        public DateTime? timeStamp { get; set; }
        public int? userID { get; set; }
        public string userName { get; set; }
    }
}
