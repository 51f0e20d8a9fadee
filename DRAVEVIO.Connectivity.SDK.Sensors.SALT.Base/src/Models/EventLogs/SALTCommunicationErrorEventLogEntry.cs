/*
 * Adds a raw communication error code to the common event log fields.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTCommunicationErrorEventLogEntry : SALTEventLogEntry
    {
		public uint ComError { get; set; }
	}
}
