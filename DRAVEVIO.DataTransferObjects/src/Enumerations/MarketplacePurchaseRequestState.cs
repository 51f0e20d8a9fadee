using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// No zero member; default(MarketplacePurchaseRequestState) has no name.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    /// <summary>
    /// Status Enum to track the Marketplace intergation status 
    /// </summary>
    public enum MarketplacePurchaseRequestState
    {
        SentToSupport = 1,
        Configured = 2
    }
}
