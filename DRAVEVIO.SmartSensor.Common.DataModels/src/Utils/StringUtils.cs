/*
 * Formats numbers in the invariant culture with up to seven decimals and drops trailing zeros, so
 * 1.50 gives "1.5" and 2.0 gives "2". Bools map to "1" or "0".
 */
using System;
using System.Globalization;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Utils
{
    internal static class StringUtils
    {
        private const string DecimalFormat = "0.#######";

        public static string ToDecimalString<T>(this T number)
            where T : IFormattable =>
            number.ToString(DecimalFormat, CultureInfo.InvariantCulture);

        public static string GetNumberAnalogueFromBool(bool input) =>
            input
                ? "1"
                : "0";
    }
}
