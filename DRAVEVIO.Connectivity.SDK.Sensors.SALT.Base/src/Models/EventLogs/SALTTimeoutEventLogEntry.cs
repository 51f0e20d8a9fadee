/*
 * Adds a raw motor timeout value to the common event log fields.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTTimeoutEventLogEntry : SALTEventLogEntry
    {
		public uint MotorTimeOut { get; set; }
	}
}
