using System;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// The power saving periods of each day of the week.
    /// </summary>
    public class SmartSensorPowerSavingWeekConfig
    {
        private readonly SmartSensorPowerSavingDayConfig[] _days = Enumerable.Range(0, 7).Select(d => new SmartSensorPowerSavingDayConfig()).ToArray();

        public SmartSensorPowerSavingWeekConfig(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; }

        public SmartSensorPowerSavingDayConfig this[DayOfWeek day] => _days[(int)day];
    }
}
