using System;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    public static class LocalizeUtils
    {
        /// <summary>
        /// Formats a number for display in the current culture.
        /// </summary>
        public static string ToString<T>(T value, string format)
            where T : IFormattable =>
            value.ToString(format, CultureInfo.CurrentCulture);
    }
}
