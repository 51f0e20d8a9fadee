/*
 * Adds a new runtime value to the common event log fields.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTChangeSettingsEventLogEntry : SALTEventLogEntry
    {
		public uint NewRuntime { get; set; }
	}
}
