/*
 * Returns a stored log entry: its ID, message, module, method, timestamp, trace, device type and
 * attachment flag, on top of the base fields.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.AppLog
{
    public class AppLogResponseDTO : AppLogBaseDTO
    {
        public int logID { get; set; }
        public string logMessage { get; set; }
        public string module { get; set; }
        public string method { get; set; }
        public DateTime timestamp { get; set; }
        /// <summary>
        /// Nullable, so an entry can exist without a user ID.
        /// </summary>
        public int? userID { get; set; }
        public string userName { get; set; }
        public string trace { get; set; }
        public string deviceType { get; set; }
        public bool hasAttachment { get; set; }
    }
}
