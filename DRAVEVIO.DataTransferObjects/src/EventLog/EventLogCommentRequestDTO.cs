/*
 * Adds a comment to one event log, identified by its long ID.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogCommentRequestDTO : EventLogCommentBaseDTO
    {
        [Required]
        public long eventLogID { get; set; }
    }
}
