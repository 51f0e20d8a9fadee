using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Device
{
    /// <summary>
    /// Omitted values fall back to the enums' zero values and a zero size limit.
    /// </summary>
    public class LoggingConfigurationDTO : BaseDTO
    {
        /// <summary>
        /// Log level configuration
        /// </summary>
        public LogLevel loglevel { get; set; }
        /// <summary>
        /// True to enable standard console sink
        /// </summary>
        public bool isConsoleEnabled { get; set; }
        /// <summary>
        /// Log filename creation interval
        /// </summary>
        public RollingInterval rollingInterval { get; set; }
        /// <summary>
        /// Log file max file size in bytes.
        /// </summary>
        public int fileSizeLimitBytes { get; set; }
    }
}
