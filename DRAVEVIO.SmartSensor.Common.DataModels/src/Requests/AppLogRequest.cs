/*
 * Adds OS, app version, build type, device id and the log file content to the base app log fields.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class AppLogRequest : AppLogRequestBase
    {
        public string OsVersion { get; set; }
        public string AppVersion { get; set; }
        public string AppBuildType { get; set; }
        public AppLogFileContent LogFile { get; set; }

        public string DeviceUID { get; set; }
    }
}
