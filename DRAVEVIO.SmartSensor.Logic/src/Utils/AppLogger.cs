/*
 * Collects formatted log lines in a bounded in-memory queue and, on request, writes them all to
 * one file. That file is then packed into a zip, returned as bytes or written as a zip file beside
 * it. Every method that produces the file first rewrites it from memory with WriteAllTextAsync, so
 * the file holds exactly the lines kept at that moment. The queue is locked on itself in Log and
 * in the snapshot, because lines can arrive from any thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    /// <summary>
    /// Keeps the latest log lines in memory; SaveLogsAsync writes them to the log file of the app's
    /// data folder, which the zip getters pack.
    /// </summary>
    public class AppLogger : IAppLogger
    {
        private const int MaxLines = 2000;
        private static readonly string LogFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "logs");
        private static readonly string LogFile = Path.Combine(LogFolder, "app.log");
        private readonly Queue<string> _lines = new Queue<string>();

        public void Log(string message, LogLevel logLevel = LogLevel.Debug, string callerClass = "", string callerMethod = "")
        {
            // The timestamp is UTC in round-trip format. callerClass goes through
            // GetFileNameWithoutExtension, so a source path such as ".../AppLogger.cs" leaves
            // "AppLogger". With the empty defaults, the prefix is a lone dot.
            var line = $"{DateTime.UtcNow:O} [{logLevel}] {Path.GetFileNameWithoutExtension(callerClass)}.{callerMethod}: {message}";
            Debug.WriteLine(line);
            lock (_lines)
            {
                _lines.Enqueue(line);
                if (_lines.Count > MaxLines)
                    _lines.Dequeue();
            }
        }

        /// <summary>
        /// The parameter is appended after a space through string interpolation; a null parameter
        /// leaves only the trailing space.
        /// </summary>
        public void Log(string message, object parameter, LogLevel logLevel = LogLevel.Debug, string callerClass = "", string callerMethod = "") =>
            Log($"{message} {parameter}", logLevel, callerClass, callerMethod);

        public string GetLogsInMemory()
        {
            // Joined under the lock so a concurrent Log cannot change the queue while it is
            // enumerated.
            lock (_lines)
                return string.Join(Environment.NewLine, _lines);
        }

        public async Task SaveLogsAsync()
        {
            // Does nothing if the folder exists; needed before the first write.
            Directory.CreateDirectory(LogFolder);
            await File.WriteAllTextAsync(LogFile, GetLogsInMemory()).ConfigureAwait(false);
        }

        public async Task<byte[]> GetZippedLogFileContentAsync()
        {
            await SaveLogsAsync();
            using (var stream = new MemoryStream())
            {
                // The archive is disposed before ToArray, since it writes its central directory on
                // dispose. ToArray still works on the MemoryStream after the archive has closed
                // it.
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
                    zip.CreateEntryFromFile(LogFile, Path.GetFileName(LogFile));
                return stream.ToArray();
            }
        }

        public async Task<string> GetProtectedZippedLogFilePathAsync()
        {
            // The same logs.zip is overwritten on every call.
            var path = Path.Combine(LogFolder, "logs.zip");
            await File.WriteAllBytesAsync(path, await GetZippedLogFileContentAsync());
            return path;
        }
    }
}
