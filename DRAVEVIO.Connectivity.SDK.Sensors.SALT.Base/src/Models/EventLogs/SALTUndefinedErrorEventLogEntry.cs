/*
 * Adds an unclassified raw error code to the common event log fields.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTUndefinedErrorEventLogEntry : SALTEventLogEntry
    {
		public uint Error { get; set; }
	}
}
