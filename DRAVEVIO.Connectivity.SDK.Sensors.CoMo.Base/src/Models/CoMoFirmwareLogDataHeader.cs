/*
 * Classifies a firmware log entry: LogType holds a level and DataType holds a kind.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoFirmwareLogDataHeader
    {
        public CoMoFirmwareLogLevel LogType { get; set; }
        public CoMoFirmwareLogType DataType { get; set; }

    }
}
