/*
 * One list entry: an int Operation, a float AvgCurrentAmps and a ulong TimeMs, all plain settable
 * values.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class CoMoBatteryMatrixEntryValueModel
    {
        public int Operation { get; set; }
        public float AvgCurrentAmps { get; set; }
        public ulong TimeMs { get; set; }
    }
}
