/*
 * Holds one trend sample: signed transmit power, fill level, cartridge size, one-byte runtime and
 * status values, and a raw unsigned timestamp.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models
{
    public class SALTTrend
    {
		public sbyte TxPowerLevel { get; set; }

		public float FillLevel { get; set; }

		public ushort CartridgeSize { get; set; }

		public byte RunTime { get; set; }

		public byte DeviceStatus { get; set; }

        public uint Timestamp { get; set; }        
    }
}
