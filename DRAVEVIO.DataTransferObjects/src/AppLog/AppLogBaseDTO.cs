/*
 * Common log entry fields for the app log request and response types: device UID, log type, level
 * and error text.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.AppLog
{
    public abstract class AppLogBaseDTO
    {
        [Required]
        public string deviceUID { get; set; }

        [Required]
        public LogType logType { get; set; }

        /// <summary>
        /// Defaults to Undefined, the enum's value 0, when the sender leaves it out.
        /// </summary>
        public LogLevel logLevel { get; set; } = LogLevel.Undefined;

        public string error { get; set; }
    }
}
