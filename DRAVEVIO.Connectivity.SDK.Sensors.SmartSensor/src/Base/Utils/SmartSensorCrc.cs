using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils
{
    /// <summary>
    /// CRC-16/CCITT-FALSE (polynomial 0x1021, start 0xFFFF), which closes the config and nameplate
    /// blocks.
    /// </summary>
    internal static class SmartSensorCrc
    {
        public static ushort Compute(IEnumerable<byte> data)
        {
            ushort crc = 0xFFFF;
            foreach (var b in data)
            {
                crc ^= (ushort)(b << 8);
                for (var i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }
    }
}
