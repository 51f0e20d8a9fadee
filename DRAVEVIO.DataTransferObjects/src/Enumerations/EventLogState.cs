using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration for the possible event log states.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EventLogState
    {
        /// <summary>
        /// Ignored state indication
        /// </summary>
        Ignored = 1,

        /// <summary>
        /// Acknowledged state indication
        /// </summary>
        Acknowledged = 2
    }
}
