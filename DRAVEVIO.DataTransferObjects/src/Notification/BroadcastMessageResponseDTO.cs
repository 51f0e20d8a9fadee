/*
 * A broadcast message with an optional ID, the creator's user ID, its creation time, message path
 * and content, and start and end dates.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class BroadcastMessageResponseDTO : BaseDTO
    {
        public int? broadcastMessageID { get; set; }
        public int createdBy { get; set; }
        public DateTime createdOn { get; set; }
        public string messagePath { get; set; }
        public string messageContent { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
    }
}
