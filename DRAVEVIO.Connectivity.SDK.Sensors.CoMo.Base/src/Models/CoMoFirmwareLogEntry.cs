/*
 * Bundles one firmware log record's header, its uint timestamp and an ICoMoLogData payload.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoFirmwareLogEntry
    {
        public CoMoFirmwareLogDataHeader Header { get; set; }
        public uint Timestamp { get; set; }
        public ICoMoLogData Payload { get; set; }
    }
}
