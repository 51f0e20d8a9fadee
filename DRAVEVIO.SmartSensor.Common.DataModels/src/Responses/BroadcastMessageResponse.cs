using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Class representing a broadcast message
    /// </summary>
    public class BroadcastMessageResponse
    {
        /// <summary>
        /// Get or set broadcast message Id
        /// This is only populated with Upstream message
        /// </summary>
        public int? BroadcastMessageID { get; set; }
        /// <summary>
        /// Created broadcast by user number 
        /// </summary>
        public int CreatedBy { get; set; }

        /// <summary>
        /// Broadcast create date
        /// </summary>
        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// THe path of the message
        /// </summary>
        public string MessagePath { get; set; }

        /// <summary>
        /// Get or ste the message contents
        /// </summary>
        public string MessageContent { get; set; }

        /// <summary>
        /// Start date of message 
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// End date of the message
        /// </summary>
        public DateTime EndDate { get; set; }
    }
}
