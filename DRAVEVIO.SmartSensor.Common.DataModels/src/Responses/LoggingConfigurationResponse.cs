/*
 * Logging settings: file size limit in bytes, whether console output is enabled, the log level and
 * the rolling interval.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class LoggingConfigurationResponse
    {
        public uint FileSizeLimitBytes { get; set; }
        public bool IsConsoleEnabled { get; set; }
        public LogLevelType Loglevel { get; set; }
        public RollingInterval RollingInterval { get; set; }
    }
}
