/*
 * Device connectivity states: Undefined 0, then Online, Offline and Warning as 1 to 3.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DeviceStatus
    {
        Undefined = 0,
        Online,
        Offline,
        Warning
    }
}
