/*
 * Adds a raw unsigned overload value to the common event log fields.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTOverloadEventLogEntry : SALTEventLogEntry
    {
		public uint Overload { get; set; }
	}
}
