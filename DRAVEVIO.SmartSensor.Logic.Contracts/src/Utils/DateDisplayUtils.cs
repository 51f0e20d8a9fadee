/*
 * Turns an elapsed time into localized text. HumanFriendlyDateBuilder receives months, days, hours
 * and minutes and loads either full or short unit labels from ILocalization. It then picks the
 * largest unit that is at least 1 and pairs it with the next smaller unit when that is nonzero.
 * Anything under a minute gives the less-than-a-minute label.
 */
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using System;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
    public static class DateDisplayUtils
    {
        /// <summary>
        /// Resolved once when the class is first used, which also triggers DependencyManager's
        /// container build, so ILocalization must be registered by then.
        /// </summary>
        private static readonly ILocalization _localization = DependencyManager.Resolve<ILocalization>();

        public static string ElapsedTimeToReadableText(this DateTime date)
        {
            // ToUniversalTime treats an Unspecified kind as local time and leaves a Utc kind
            // unchanged, so the difference is measured in UTC.
            var difference = DateTime.UtcNow - date.ToUniversalTime();
            return TimeSpanToReadableText(difference, true);
        }

        public static string TimeSpanToReadableText(TimeSpan diff, bool minify)
        {
            var hfBuilder = new HumanFriendlyDateBuilder()
                .WithMonths(diff.GetMonths())
                .WithDays(diff.GetDays())
                .WithHours(diff.Hours)
                .WithMinutes(diff.Minutes);

            // minify selects the short labels; ElapsedTimeToReadableText always asks for them.
            return minify ? hfBuilder.BuildMinified() : hfBuilder.Build();
        }

        #region Inner Classes

        /// <summary>
        /// A new builder is made for each call, so its label and count fields are never shared
        /// between calls.
        /// </summary>
        private class HumanFriendlyDateBuilder
        {
            private const string Space = " ";

            private string _lessThanAMinute;
            private string _minuteOne;
            private string _minutesMany;
            private string _hourOne;
            private string _hoursMany;
            private string _dayOne;
            private string _daysMany;
            private string _monthOne;
            private string _monthsMany;

            private int _months;
            private int _days;
            private int _hours;
            private int _minutes;

            public HumanFriendlyDateBuilder WithMonths(int months)
            {
                _months = months;
                return this;
            }

            public HumanFriendlyDateBuilder WithDays(int days)
            {
                _days = days;
                return this;
            }

            public HumanFriendlyDateBuilder WithHours(int hours)
            {
                _hours = hours;
                return this;
            }

            public HumanFriendlyDateBuilder WithMinutes(int minutes)
            {
                _minutes = minutes;
                return this;
            }

            /// <summary>
            /// The labels are only filled here or in SetMinifiedValues, so BuildString must run
            /// after one of them; Build and BuildMinified keep that order.
            /// </summary>
            private void SetRegularValues()
            {
                _lessThanAMinute = _localization.GetString("Text_LessThanAMinute");
                _minuteOne = _localization.GetString("Text_MinuteOne");
                _minutesMany = _localization.GetString("Text_MinutesMany");
                _hourOne = _localization.GetString("Text_HourOne");
                _hoursMany = _localization.GetString("Text_HoursMany");
                _dayOne = _localization.GetString("Text_DayOne");
                _daysMany = _localization.GetString("Text_DaysMany");
                _monthOne = _localization.GetString("Text_MonthOne");
                _monthsMany = _localization.GetString("Text_MonthsMany");
            }

            private void SetMinifiedValues()
            {
                _lessThanAMinute = _localization.GetString("Text_Short_LessThanAMinute");
                _minuteOne = _localization.GetString("Text_Short_MinuteOne");
                _minutesMany = _localization.GetString("Text_Short_MinutesMany");
                _hourOne = _localization.GetString("Text_Short_HourOne");
                _hoursMany = _localization.GetString("Text_Short_HoursMany");
                _dayOne = _localization.GetString("Text_Short_DayOne");
                _daysMany = _localization.GetString("Text_Short_DaysMany");
                _monthOne = _localization.GetString("Text_Short_MonthOne");
                _monthsMany = _localization.GetString("Text_Short_MonthsMany");
            }

            public string Build()
            {
                SetRegularValues();
                return BuildString();
            }

            public string BuildMinified()
            {
                SetMinifiedValues();
                return BuildString();
            }

            /// <summary>
            /// Checks units from largest down and stops at the first that is at least 1. Example: 0
            /// months, 2 days and 3 hours gives the days text for 2, a space, and the hours text
            /// for 3; minutes are then not shown.
            /// </summary>
            private string BuildString()
            {
                if (_months >= 1)
                {
                    // With 1 month and 0 days, InterpretDays returns empty, so only the month text
                    // is returned.
                    return DoubleValues(InterpretMonths(_months), InterpretDays(_days));
                }

                if (_days >= 1)
                {
                    return DoubleValues(InterpretDays(_days), InterpretHours(_hours));
                }

                if (_hours >= 1)
                {
                    return DoubleValues(InterpretHours(_hours), InterpretMinutes(_minutes));
                }

                if (_minutes >= 1)
                {
                    return InterpretMinutes(_minutes);
                }

                // Reached when every count is below 1, e.g. for 45 seconds.
                return _lessThanAMinute;
            }

            private string DoubleValues(string first, string second)
            {
                var doubletValue = first;
                // Skips the separator when the second part is empty, so no trailing space is
                // added.
                if (second != null && !string.IsNullOrEmpty(second))
                {
                    doubletValue += Space + second;
                }

                return doubletValue;
            }

            private string InterpretMonths(int months)
            {
                return InterpretMany(months, _monthOne, _monthsMany);
            }

            private string InterpretDays(int days)
            {
                return InterpretMany(days, _dayOne, _daysMany);
            }

            private string InterpretHours(int hours)
            {
                return InterpretMany(hours, _hourOne, _hoursMany);
            }

            private string InterpretMinutes(int minutes)
            {
                return InterpretMany(minutes, _minuteOne, _minutesMany);
            }

            private string InterpretMany(int value, string one, string many)
            {
                // The number and label are joined with no separator, so any gap must come from the
                // localized label. A value of 1 takes the singular label, and 0 or a negative
                // value gives an empty string.
                return value > 0 ? $"{value}{(value == 1 ? one : many)}" : string.Empty;
            }
        }

        #endregion Inner Classes
    }
}
