/*
 * Logging contract with two Log overloads, one carrying an extra parameter object, plus methods to
 * save logs, get them as zipped bytes or as a protected zip path, and read the logs held in
 * memory.
 */
using Microsoft.Extensions.Logging;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public interface IAppLogger
    {
        /// <summary>
        /// If callers omit them, the compiler fills callerClass with the caller's source file path,
        /// not a class name, and callerMethod with the calling member's name.
        /// </summary>
        void Log(string message, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "");

        void Log(string message, object parameter, LogLevel logLevel = LogLevel.Debug, [CallerFilePath] string callerClass = "", [CallerMemberName] string callerMethod = "");

        Task SaveLogsAsync();

        Task<byte[]> GetZippedLogFileContentAsync();

        Task<string> GetProtectedZippedLogFilePathAsync();

        string GetLogsInMemory();
    }
}
