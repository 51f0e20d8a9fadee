/*
 * Network connection kinds, GPRS 0 and LAN 1, serialized by name.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MSRNetworkConnectionType
    {
        GPRS,
        LAN
    }
}
