/*
 * Gives each weekday the next one; Saturday (6) wraps to Sunday (0).
 */
using System;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    public static class DayOfWeekExtensions
    {
        public static DayOfWeek NextDay(this DayOfWeek day) => (DayOfWeek)(((int)day + 1) % 7);
    }
}
