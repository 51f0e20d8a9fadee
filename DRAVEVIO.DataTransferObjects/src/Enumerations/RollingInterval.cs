/*
 * Rolling intervals from Infinite (0) to Minute (5), serialized to JSON by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RollingInterval
    {
        Infinite= 0,
        Year    = 1,
        Month   = 2,
        Day     = 3,
        Hour    = 4,
        Minute  = 5
    }
}
