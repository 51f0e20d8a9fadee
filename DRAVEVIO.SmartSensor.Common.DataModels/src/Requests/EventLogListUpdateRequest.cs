/*
 * Applies one comment and an optional closing reason to several event log entries at once,
 * identified by their ids.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class EventLogListUpdateRequest
    {
        public IList<long> EventLogIDList { get; set; }

        public string Comment { get; set; }

        public EventClosingReason? ClosingReason { get; set; }
    }
}
