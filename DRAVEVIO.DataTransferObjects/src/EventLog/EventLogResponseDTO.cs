/*
 * Event log entry as returned: base fields plus type and asset names, creation audit data, and a
 * related measurement's type, time and value. It also carries closed state, comments, and an
 * optional subtype and closing reason.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.EventLog
{
    public class EventLogResponseDTO : EventLogBaseDTO
    {
        public string eventTypeName { get; set; }
        public string eventDescription { get; set; }
        public string assetName { get; set; }
        public long eventLogID { get; set; }
        public DateTime? eventLogCreatedOn { get; set; }
        public int eventLogCreatedByUserID { get; set; }
        public string eventLogCreatedByUserName { get; set; }
        /// <summary>
        /// A list of IDs and a separate count sit beside the single eventLogID. Nothing here keeps
        /// countOfEventLogs equal to the list's length.
        /// </summary>
        public IList<long> eventLogIDList { get; set; }
        public string measurementTypeName { get; set; }
        public string measurementTypeCode { get; set; }
        public DateTime? measurementCreatedOn { get; set; }
        public decimal? measurementValue { get; set; }
        public bool? isClosed { get; set; }
        public IList<EventLogCommentResponseDTO> comments { get; set; }
        public int countOfEventLogs { get; set; }
        public int? eventLogSubTypeID { get; set; }
        public string eventLogSubTypeName { get; set; }
        public string eventlogSubTypeDisplayName { get; set; }
        public EventClosingReason? closingReason { get; set; }
    }
}
