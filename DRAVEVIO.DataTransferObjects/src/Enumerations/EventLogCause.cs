using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// This enumeration needs to match the Cause enumeration in the database.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EventLogCause
    {
        /// <summary>
        /// Must match the database Cause values one to one.
        /// </summary>
        Unclassified = 0,
        Irrelevant = 1,
        Drive = 2,
        Motor = 3,
        OtherPTC = 4,
        Process = 5,
        Ambient = 6,
        Unclear = 7
    }
}
