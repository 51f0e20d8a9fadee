using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Class representing an Event Log comment
    /// </summary>
    public class EventLogCommentResponse
    {
        /// <summary>
        /// Get or Set the timestamp of the Event Log
        /// </summary>
        public DateTime? TimeStamp { get; set; }

        /// <summary>
        /// Get or Set the user id
        /// </summary>
        public int? UserId { get; set; }

        /// <summary>
        /// Get or Set the username
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Get or Set the comment
        /// </summary>
        public string Comment { get; set; }
    }
}
