/*
 * Immutable holder for a weekly power saving setup, which SetPowerSavingConfigProcessor encodes
 * and writes to the sensor.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    public class SmartSensorPowerSavingConfig
    {
        public SmartSensorPowerSavingConfig(SmartSensorPowerSavingWeekConfig weekConfig)
        {
            WeekConfig = weekConfig;
        }

        public SmartSensorPowerSavingWeekConfig WeekConfig { get; }
    }
}
