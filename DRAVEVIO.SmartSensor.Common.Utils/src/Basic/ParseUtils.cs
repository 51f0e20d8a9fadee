/*
 * Turns text into bool and number types using the invariant culture, so '.' is always the decimal
 * separator whatever the device language.
 */
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    /// <summary>
    /// Culture-independent parsing; a value that does not parse gives 0 (false).
    /// </summary>
    public static class ParseUtils
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>
        /// Accepts "true" or "false" in any letter case first, then falls back to integers: "1" or
        /// "-3" give true, and "0" or "yes" give false.
        /// </summary>
        public static bool ParseBoolean(this string value) =>
            bool.TryParse(value, out var result) ? result : ParseInt(value) != 0;

        /// <summary>
        /// Callers may pass other NumberStyles; for example, HexNumber turns "1A" into 26.
        /// </summary>
        public static int ParseInt(this string value, NumberStyles style = NumberStyles.Integer) =>
            int.TryParse(value, style, Invariant, out var result) ? result : 0;

        public static double ParseDouble(this string value) => TryParseDouble(value, out var result) ? result : 0;

        /// <summary>
        /// The Float style reads "1e3" as 1000 but rejects thousands separators, so "1,000" gives
        /// 0.
        /// </summary>
        public static float ParseFloat(this string value) =>
            float.TryParse(value, NumberStyles.Float, Invariant, out var result) ? result : 0;

        public static ushort ParseUShort(this string value) => TryParseUShort(value, out var result) ? result : (ushort)0;

        public static byte ParseByte(this string value) =>
            byte.TryParse(value, NumberStyles.Integer, Invariant, out var result) ? result : (byte)0;

        public static bool TryParseDouble(this string value, out double result) =>
            double.TryParse(value, NumberStyles.Float, Invariant, out result);

        public static bool TryParseUShort(string value, out ushort result) =>
            ushort.TryParse(value, NumberStyles.Integer, Invariant, out result);
    }
}
