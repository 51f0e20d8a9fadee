using System;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    public static class DateUtils
    {
        /// <summary>
        /// A month counts as 30 days when a time span is split into months and days.
        /// </summary>
        private const int DaysPerMonth = 30;

        public static int GetMonths(this TimeSpan timeSpan) => timeSpan.Days / DaysPerMonth;

        /// <summary>
        /// The days left over after the whole months of GetMonths.
        /// </summary>
        public static int GetDays(this TimeSpan timeSpan) => timeSpan.Days % DaysPerMonth;

        public static DateTime FromEpochSeconds(long seconds) => DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;

        public static long GetUtcEpochMillisNow() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public static long GetUtcEpochSecondsNow() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public static long GetUtcEpochSecondsFrom(this DateTime dateTime) => new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeSeconds();

        public static DayOfWeek NextDay(DayOfWeek day) => (DayOfWeek)(((int)day + 1) % 7);

        /// <summary>
        /// Short date and time in the current culture's own pattern.
        /// </summary>
        public static string ToStringCultureSafe(this DateTime dateTime) => dateTime.ToString("g", CultureInfo.CurrentCulture);
    }
}
