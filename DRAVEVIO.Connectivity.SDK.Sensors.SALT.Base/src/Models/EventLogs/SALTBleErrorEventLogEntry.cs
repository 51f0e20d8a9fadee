/*
 * Adds a raw unsigned Bluetooth info value to the common event log fields.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs
{
    public class SALTBleErrorEventLogEntry : SALTEventLogEntry
    {
		public uint BluetoothInfo { get; set; }
	}
}
