/*
 * Holds self-test readings: a schedule, signed one-byte temperature bounds and signal strength,
 * unsigned battery level and purge count, two dispense figures, and exchange dates that are null
 * when absent.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models
{
	public class SALTSelfTest
	{
		public SALTLubricationSchedule LubricationSchedule { get; set; }

		public sbyte MinTemperature { get; set; }

		public sbyte MaxTemperature { get; set; }

		public string SWVersion { get; set; }

		public ushort BatteryLevel { get; set; }

		public System.DateTime? LastExchange { get; set; }

		public System.DateTime? NextExchange { get; set; }

		public sbyte RSSI { get; set; }

		public float OverallDispenseValue { get; set; }

		public float DispenseValue { get; set; }

		public ushort PurgeCount { get; set; }
	}
}
