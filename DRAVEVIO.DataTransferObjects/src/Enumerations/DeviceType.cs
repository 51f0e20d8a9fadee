/*
 * Device kinds serialized by name: Undefined 0, Mobile 1, Gateway 2.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DeviceType
    {
        Undefined = 0,
        Mobile,
        Gateway
    }
}
