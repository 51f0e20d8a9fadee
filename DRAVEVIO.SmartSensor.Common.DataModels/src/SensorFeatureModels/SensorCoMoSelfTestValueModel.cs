/*
 * Wraps a CoMoSensorSelfTestDataModel with a nullable uint Time, three raw byte arrays and a
 * ushort Crc. Nothing here computes or checks Crc.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class SensorCoMoSelfTestValueModel
    {
        public uint? Time { get; set; }
        public byte[] BleMACAddr { get; set; }
        public byte[] BleName { get; set; }
        public byte[] WirelessHARTMACAddr { get; set; }
        public CoMoSensorSelfTestDataModel SensorSelfTestData { get; set; }
        public ushort Crc { get; set; }
    }
}
