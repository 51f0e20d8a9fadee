/*
 * Adds a raw reset state value to the common event log fields.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTPowerUpEventLogEntry : SALTEventLogEntry
    {
		public uint ResetState { get; set; }
	}
}
