/*
 * Adds a comment to one event log entry by its id, optionally with a closing reason.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class EventLogCommentRequest
    {
        public long EventLogID { get; set; }

        public string Comment { get; set; }

        public EventClosingReason? ClosingReason { get; set; }
    }
}
