/*
 * Holds log file text for an app log and a compression flag.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class AppLogFileContent
    {
        public string LogFileContent { get; set; }
        public bool IsCompressed { get; set; }
    }
}
