using System;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    public static class StringUtils
    {
        /// <summary>
        /// "5.4.1" or "9.3-beta" as a Version for ordering; null or text without digits gives 0.0.
        /// </summary>
        public static Version ToVersion(this string value)
        {
            var digits = new string((value ?? string.Empty).TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()).Trim('.');
            return Version.TryParse(digits.Contains('.') ? digits : digits + ".0", out var version) ? version : new Version(0, 0);
        }

        /// <summary>
        /// Fixed-point format with the given number of decimals, e.g. 2 gives "F2".
        /// </summary>
        public static string CreateFormatForPrecision(this int precision) => "F" + Math.Max(0, precision);

        /// <summary>
        /// Groups of four characters joined by dashes, e.g. "0A0B0C0D0E" gives "0A0B-0C0D-0E".
        /// </summary>
        public static string GetDashedValue(this string value, bool upperCase)
        {
            var dashed = string.Join("-", Enumerable.Range(0, (value.Length + 3) / 4).Select(i => value.Substring(i * 4, Math.Min(4, value.Length - i * 4))));
            return upperCase ? dashed.ToUpperInvariant() : dashed;
        }

        public static bool ContainsIgnoreCase(this string value, string part) =>
            value != null && part != null && value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
