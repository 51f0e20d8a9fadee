using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// Parses the leading dotted number of a firmware string ("5.6.6-rc1" gives 5.6.6); an
        /// unreadable string gives 0.0.
        /// </summary>
        public static Version ToVersion(this string value)
        {
            var match = Regex.Match(value ?? string.Empty, @"\d+(\.\d+){0,3}");
            var text = match.Success ? match.Value : "0";
            return Version.Parse(text.Contains('.') ? text : text + ".0");
        }

        public static string ToString(byte[] data) => data == null ? null : Encoding.ASCII.GetString(data);

        /// <summary>
        /// Uppercase hex, two characters a byte, no separators; null gives an empty string.
        /// </summary>
        public static string ByteArrayToString(this byte[] data) => data == null ? string.Empty : Convert.ToHexString(data);

        /// <summary>
        /// ASCII bytes of a fixed length: cut when longer, filled with the pad character (or zero
        /// bytes) when shorter.
        /// </summary>
        public static byte[] StringToBytes(this string value, int length, string pad = null)
        {
            var padByte = string.IsNullOrEmpty(pad) ? (byte)0 : (byte)pad[0];
            var bytes = Encoding.ASCII.GetBytes(value ?? string.Empty);
            return Enumerable.Range(0, length).Select(i => i < bytes.Length ? bytes[i] : padByte).ToArray();
        }

        public static byte[] HexStringToByteArray(this string hex) => Convert.FromHexString(hex.Replace(" ", string.Empty).Replace(":", string.Empty));

        /// <summary>
        /// ASCII text with zero bytes and other control characters left out.
        /// </summary>
        public static string ToSanitizedString(this byte[] data)
        {
            return new string(Encoding.ASCII.GetString(data ?? new byte[0]).Where(c => !char.IsControl(c)).ToArray()).Trim();
        }
    }
}
