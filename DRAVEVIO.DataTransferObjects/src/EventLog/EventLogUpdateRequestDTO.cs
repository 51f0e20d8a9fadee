/*
 * Event log update carrying a comment and an optional closing reason.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogUpdateRequestDTO : EventLogCommentBaseDTO
    {
        public EventClosingReason? closingReason { get; set; }
    }
}
