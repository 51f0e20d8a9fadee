/*
 * Adds the size of the missing cartridge to the common event log fields.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTLCMissingEventLogEntry : SALTEventLogEntry
    {
		public SALTCartridgeSize LCSize { get; set; }
	}
}
