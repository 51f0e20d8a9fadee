/*
 * Adds the new motor runtime as a raw value to the common event log fields.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTChangeMotorRuntimeEventLogEntry : SALTEventLogEntry
    {
		public uint NewMotorRuntime { get; set; }
	}
}
