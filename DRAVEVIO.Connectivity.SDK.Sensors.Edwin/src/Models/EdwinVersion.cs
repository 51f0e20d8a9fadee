using System;
using System.Text.RegularExpressions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    /// <summary>
    /// An Edwin firmware version. Early firmware was numbered by date (2019.04.03.2), later
    /// firmware semantically (3.2.8): every dated version is older than every semantic one. A
    /// missing or unreadable version is the oldest.
    /// </summary>
    public class EdwinVersion : IComparable<EdwinVersion>
    {
        private const int FirstDatedMajor = 2000;
        private readonly Version _version;

        private EdwinVersion(Version version)
        {
            _version = version;
        }

        private bool IsDated => _version.Major >= FirstDatedMajor;

        public static explicit operator EdwinVersion(string version)
        {
            return new EdwinVersion(Version.TryParse(Regex.Replace(version ?? string.Empty, "[^0-9.]", string.Empty), out var parsed) ? parsed : new Version(0, 0));
        }

        public int CompareTo(EdwinVersion other)
        {
            return IsDated != other.IsDated ? (IsDated ? -1 : 1) : _version.CompareTo(other._version);
        }

        public static bool operator >=(EdwinVersion left, EdwinVersion right) => left.CompareTo(right) >= 0;

        public static bool operator <=(EdwinVersion left, EdwinVersion right) => left.CompareTo(right) <= 0;

        public override string ToString() => _version.ToString();
    }
}
