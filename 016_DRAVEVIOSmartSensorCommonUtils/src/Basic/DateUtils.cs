using System;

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
    }
}
