/*
 * Comment text shared by the event log DTOs, limited to 500 characters by validation.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogCommentBaseDTO : BaseDTO
    {
        [MaxLength(500)]
        public string comment { get; set; }
    }
}
