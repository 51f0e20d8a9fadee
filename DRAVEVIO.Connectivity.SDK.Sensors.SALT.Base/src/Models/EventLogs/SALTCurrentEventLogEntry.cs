/*
 * Adds a blockage monitor reading to the common fields; dispense log entries inherit it.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
	public class SALTCurrentEventLogEntry : SALTEventLogEntry
	{
		public uint BlockageMonitor { get; set; }
	}
}
