/*
 * Tag configuration: BLE fast and slow advertising intervals and durations, BLE off duration,
 * trend interval and a stored CRC field.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoTagConfig
    {
        public ushort BleFastAdvInterval { get; set; }
        public uint BleFastAdvDuration { get; set; }
        public ushort BleSlowAdvInterval { get; set; }
        public uint BleSlowAdvDuration { get; set; }
        public uint BleOffDuration { get; set; }
        public ushort TrendInterval { get; set; }
        public ushort CrcField { get; set; }
    }
}
