/*
 * Adds a failure count to the common event log fields.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTStartLongPauseTimeEventLogEntry : SALTEventLogEntry
    {
		public uint FailCount { get; set; }
	}
}
