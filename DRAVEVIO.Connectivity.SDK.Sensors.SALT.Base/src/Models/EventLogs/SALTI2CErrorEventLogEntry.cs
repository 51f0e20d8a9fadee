/*
 * Adds a raw I2C error code to the common event log fields.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTI2CErrorEventLogEntry : SALTEventLogEntry
    {
		public uint I2CError { get; set; }
	}
}
