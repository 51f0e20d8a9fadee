/*
 * Shared app log fields: log type and level, feedback text, error text, and whether a log file
 * should be attached.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class AppLogRequestBase
    {
        public LogType LogType { get; set; }
        public LogLevelType LogLevel { get; set; }
        public string FeedbackMessage { get; set; }
        public string Error { get; set; }
        public bool AttachLogFile { get; set; }
    }
}
