/*
 * Stores a start time and a duration through ObservableDictionary's Get and Set. Every set passes
 * through validation that truncates the value to whole hours and falls back to zero when it is out
 * of range.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class PowerSavingPeriod : ObservableDictionary
    {
        public static readonly TimeSpan DefaultStartTime = new TimeSpan(21, 0, 0);
        public static readonly TimeSpan DefaultDuration = TimeSpan.FromHours(9);

        public PowerSavingPeriod(TimeSpan startTime, TimeSpan duration)
        {
            StartTime = ToValidatedStartTime(startTime);
            Duration = ToValidatedDuration(duration);
        }

        public PowerSavingPeriod(PowerSavingPeriod period)
        {
            StartTime = period.StartTime;
            Duration = period.Duration;
        }

        public PowerSavingPeriod()
        {
        }

        public TimeSpan StartTime
        {
            get => Get<TimeSpan>();
            set => Set(ToValidatedStartTime(value));
        }

        public TimeSpan Duration
        {
            get => Get<TimeSpan>();
            set => Set(ToValidatedDuration(value));
        }

        /// <summary>
        /// EndTime does not wrap at midnight: the default start of 21h plus 9h gives 30h, not 6h.
        /// </summary>
        public TimeSpan EndTime => StartTime + Duration;

        public static PowerSavingPeriod Default => new PowerSavingPeriod(DefaultStartTime, DefaultDuration);

        private TimeSpan ToValidatedStartTime(TimeSpan startTime)
        {
            // Whole hours 0 through 23 are kept and the minutes are dropped, so 7:45 becomes 7:00.
            // Negative values, or 24h and over, become zero.
            if ((startTime.TotalHours >= 0) && (startTime.TotalHours < 24))
            {
                return TimeSpan.FromHours((int)startTime.TotalHours);
            }

            return TimeSpan.Zero;
        }

        private TimeSpan ToValidatedDuration(TimeSpan duration)
        {
            // Unlike the start time, exactly 24 hours is allowed, so durations run from 0 to 24
            // whole hours, and 9.5h becomes 9h.
            if ((duration.TotalHours >= 0) && (duration.TotalHours <= 24))
            {
                return TimeSpan.FromHours((int)duration.TotalHours);
            }

            return TimeSpan.Zero;
        }
    }
}
