/*
 * Holds a power-saving schedule either as one daily PowerSavingPeriod or as a per-weekday
 * PowerSavingWeekConfig. WeeklySchedule merges both forms into a fresh dictionary keyed by
 * DayOfWeek, and a non-empty WeekConfig takes precedence over DayConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class PowerSavingConfig
    {
        public PowerSavingConfig(PowerSavingPeriod period)
        {
            DayConfig = period;
        }

        public PowerSavingConfig(PowerSavingWeekConfig weekConfig)
        {
            WeekConfig = weekConfig;
        }

        public PowerSavingConfig()
        {
        }

        public bool IsEnabled { get; set; }

        public PowerSavingPeriod DayConfig { get; set; }

        public PowerSavingWeekConfig WeekConfig { get; set; }

        /// <summary>
        /// Gives false when WeekConfig is null or empty.
        /// </summary>
        public bool IsWeeklyPowerSavingEnabled => WeekConfig?.Any() == true;

        public PowerSavingWeekConfig WeeklySchedule
        {
            get
            {
                var result = new PowerSavingWeekConfig();

                if (IsWeeklyPowerSavingEnabled)
                {
                    // Days with zero duration are dropped, and the periods that are kept are
                    // shared with WeekConfig, not copied.
                    var definedDays = WeekConfig.Where(p => p.Value.Duration > TimeSpan.Zero);

                    foreach (var day in definedDays)
                    {
                        result[day.Key] = day.Value;
                    }
                }
                else
                {
                    var allDays = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>();

                    foreach (var day in allDays)
                    {
                        // Each of the seven days gets its own copy of DayConfig. If DayConfig is
                        // null, the copy constructor throws here.
                        result[day] = new PowerSavingPeriod(DayConfig);
                    }
                }

                return result;
            }
        }
    }

    public class PowerSavingWeekConfig : Dictionary<DayOfWeek, PowerSavingPeriod>
    {
    }
}
