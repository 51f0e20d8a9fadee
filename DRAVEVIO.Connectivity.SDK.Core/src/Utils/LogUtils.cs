using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    public static class LogUtils
    {
        /// <summary>
        /// Set by the platform at start; logs go nowhere until then.
        /// </summary>
        public static ILogger Logger { get; set; } = NullLogger.Instance;

        public static void Log(string message, LogLevel level = LogLevel.Information)
        {
            Logger.Log(level, message);
        }
    }
}
