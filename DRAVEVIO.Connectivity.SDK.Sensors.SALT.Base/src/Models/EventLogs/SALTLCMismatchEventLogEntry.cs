/*
 * Adds no fields; the subclass itself identifies this kind of log entry.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTLCMismatchEventLogEntry : SALTEventLogEntry
    {
	}
}
