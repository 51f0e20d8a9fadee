/*
 * Wraps a CoMoBatteryMatrixConfigValueModel with a ulong on-time in milliseconds, two float charge
 * figures and an int remaining lifetime whose unit is not fixed here.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class CoMoBatteryMonitoringMatrixValueModel
    {
        public CoMoBatteryMatrixConfigValueModel BatteryMatrixConfig { get; set; }
        public ulong SystemOnTimeMilliseconds { get; set; }
        public float ConsumedBatteryChargeAh { get; set; }
        public float MovingAverageConsumptionAh { get; set; }
        public int RemainingBatteryLifetime { get; set; }
    }
}
