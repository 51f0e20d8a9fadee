/*
 * Four nullable int properties, BleMode, BleAdvInterval, BleOnTime and BleOffTime, each null until
 * it is assigned.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class BleConnectionImproveModel
    {
        public int? BleMode { get; set; }
        public int? BleAdvInterval { get; set; }
        public int? BleOnTime { get; set; }
        public int? BleOffTime { get; set; }
    }
}
