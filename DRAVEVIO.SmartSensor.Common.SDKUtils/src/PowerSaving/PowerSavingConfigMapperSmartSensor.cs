/*
 * Converts a PowerSavingConfig into the SmartSensor week format, which holds a list of time
 * periods for each weekday. It takes the periods from the per-day WeekConfig, or, when weekly
 * saving is off, copies the single DayConfig to every day. Periods that end past one day are split
 * at midnight across two consecutive days. Only this direction is supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.PowerSaving.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.PowerSaving
{
    public class PowerSavingConfigMapperSmartSensor : IPowerSavingConfigMapper<SmartSensorPowerSavingConfig>
    {
        /// <summary>
        /// Used both to detect periods that cross midnight and as the end of the first split piece.
        /// </summary>
        private static readonly TimeSpan _oneDay = TimeSpan.FromDays(1);

        /// <summary>
        /// The reverse conversion always throws.
        /// </summary>
        public PowerSavingConfig Map(SmartSensorPowerSavingConfig sensorData)
            => throw new NotSupportedException();

        public SmartSensorPowerSavingConfig Map(PowerSavingConfig config)
        {
            if (config == null)
            {
                return null;
            }

            var weekConfig = new SmartSensorPowerSavingWeekConfig(config.IsEnabled);
            var periods = GetWeeklyPowerSavingPeriod(config);
            foreach (var entry in periods)
            {
                var dayOfWeek = entry.Key;
                var startTime = entry.Value.StartTime;
                var endTime = entry.Value.EndTime;
                // An end of exactly 24:00 still stays as one piece on the same day.
                if (endTime <= _oneDay)
                {
                    weekConfig[dayOfWeek].TimePeriods.Add(NewPeriod(start: startTime, end: endTime));
                    continue;
                }

                // If time goes past midnight, we add the periods to two days instead
                endTime -= _oneDay;
                // Example: start 22:00 and end 26:00 give 22:00–24:00 on this day and, after
                // subtracting one day, 00:00–02:00 on the day DateUtils.NextDay returns.
                weekConfig[dayOfWeek].TimePeriods.Add(NewPeriod(start: startTime, end: _oneDay));
                weekConfig[DateUtils.NextDay(dayOfWeek)].TimePeriods.Add(NewPeriod(start: TimeSpan.Zero, end: endTime));
            }

            return new SmartSensorPowerSavingConfig(weekConfig);
        }

        private IDictionary<DayOfWeek, PowerSavingPeriod> GetWeeklyPowerSavingPeriod(PowerSavingConfig config)
        {
            // Each of the seven DayOfWeek values gets its own PowerSavingPeriod, built from the
            // day config's StartTime and Duration.
            return config.IsWeeklyPowerSavingEnabled
                    ? config.WeekConfig
                    : Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToDictionary(
                        dayOfWeek => dayOfWeek,
                        dayOfWeek => new PowerSavingPeriod(config.DayConfig.StartTime, config.DayConfig.Duration));
        }

        private SmartSensorPowerSavingPeriod NewPeriod(TimeSpan start, TimeSpan end)
            => new SmartSensorPowerSavingPeriod(start, end);
    }
}
