using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration for the possible states of an Asset Health indication - based on the <see cref="ConditionIndexStatus"/>
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AssetHealthStatus
    {
        /// <summary>
        /// Member values follow ConditionIndexStatus: 1 good, 2 weak, 3 critical.
        /// </summary>
        Undefined = 0,
        Healthy = 1,
        Weak = 2,
        Critical = 3
    }
}
