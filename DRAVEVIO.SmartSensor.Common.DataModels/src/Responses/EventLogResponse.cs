using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Class representing Event Log
    /// </summary>
    public class EventLogResponse
    {
        /// <summary>
        /// Get or Set the id
        /// </summary>
        public long EventLogId { get; set; }


        /// <summary>
        /// Get or set event type name
        /// </summary>
        public string EventTypeName { get; set; }

        /// <summary>
        /// Get or set the event description
        /// </summary>
        public string EventDescription { get; set; }

        /// <summary>
        /// Get or set the asset Id
        /// </summary>
        public int AssetID { get; set; }

        /// <summary>
        /// Get or set the asset name
        /// </summary>
        public string AssetName { get; set; }

        /// <summary>
        /// Get or set the event log id list
        /// </summary>
        public IList<long> EventLogIDList { get; set; }

        /// <summary>
        /// Get or Set the Event created on date
        /// </summary>
        public DateTime EventLogCreatedOn { get; set; }

        /// <summary>
        /// Get or Set the Event type
        /// </summary>
        public EventLogType EventTypeID { get; set; }

        /// <summary>
        /// Get or Set the EvebtLog Created by user Id
        /// </summary>
        public int EventLogCreatedByUserID { get; set; }

        /// <summary>
        /// Get or Set the EvebtLog Created by user name
        /// </summary>
        public string EventLogCreatedByUserName { get; set; }

        /// <summary>
        /// Get or Set measurement type name
        /// </summary>
        public string MeasurementTypeName { get; set; }

        /// <summary>
        /// Get or Set measuremnet type code
        /// </summary>
        public string MeasurementTypeCode { get; set; }

        /// <summary>
        /// Get or Set the Created on date
        /// </summary>
        public DateTime? MeasurementCreatedOn { get; set; }

        /// <summary>
        /// Indicates if the event log is open or close
        /// </summary>
        public bool? IsClosed { get; set; }

        /// <summary>
        /// Get or set the comments for the Event log
        /// </summary>
        public ObservableCollection<EventLogCommentResponse> Comments { get; set; }
        /// <summary>
        /// Gets or sets and CountOfEventLogs by AssetID 
        /// </summary>
        public int CountOfEventLogs{ get; set; }

        /// <summary>
        /// Gets or sets EventLogSubtypeID
        /// </summary>
        public int EventLogSubtypeID { get; set; }
		
        /// <summary>
        /// Gets or sets EventLogSubtypeName
        /// </summary>
        public string EventLogSubtypeName { get; set; }
						
        /// <summary>
        /// Gets or sets SubtypDisplayName
        /// </summary>
        public string EventLogSubtypeDisplayName { get; set; }

        /// <summary>
        /// Gets or sets the closing reason
        /// </summary>
        public EventClosingReason? ClosingReason { get; set; }
    }
}
