namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Class representing Event Log Subtype Response
    /// </summary>
    public class EventLogSubTypeResponse
    {
        /// <summary>
        /// Get or Set the displayname
        /// </summary>
        public string EventlogSubTypeDisplayName { get; set; }
		
        /// <summary>
        /// Get or Set the eventlogsubTypeID
        /// </summary>
        public int EventLogSubTypeID { get; set; }
				
        /// <summary>
        /// Get or Set the EventLogSubType Name
        /// </summary>
        public string EventLogSubTypeName { get; set; }
    }
}
