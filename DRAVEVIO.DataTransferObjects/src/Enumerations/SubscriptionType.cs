/*
 * Subscription levels, with Undefined as 0 kept apart from None as 1.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SubscriptionType
    {
        Undefined = 0,
        None = 1,
        Full = 2,
        Basic = 3
    }
}
