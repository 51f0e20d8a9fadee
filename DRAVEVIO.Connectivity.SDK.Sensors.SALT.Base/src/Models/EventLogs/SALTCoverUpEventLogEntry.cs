/*
 * Adds a count of lost dispenses to the common event log fields.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTCoverUpEventLogEntry : SALTEventLogEntry
    {
		public uint LostDispenseCount { get; set; }
	}
}
