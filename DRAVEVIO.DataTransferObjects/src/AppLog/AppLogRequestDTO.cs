/*
 * Extends the base log entry with the sender's OS and app versions, an optional build type and
 * feedback message, and an optional attached log file.
 */
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.AppLog
{
    public class AppLogRequestDTO : AppLogBaseDTO
    {
        [Required]
        public string osVersion { get; set; }

        [Required]
        public string appVersion { get; set; }

        public string appBuildType { get; set; }

        public string feedbackMessage { get; set; }

        public AppLogFileContentDTO logFile { get; set; }
    }
}
