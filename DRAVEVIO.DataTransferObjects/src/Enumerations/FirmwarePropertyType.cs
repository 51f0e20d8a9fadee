/*
 * Firmware property flags numbered 1 to 6 and written as names in JSON; five name clear operations
 * and one enables passkey recovery.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FirmwarePropertyType
    {
        ClearTrendData = 1,
        ClearCumulativeData = 2,
        ClearTagConfig = 3,
        ClearNameplateData = 4,
        ClearFlash = 5,
        EnablePasskeyRecovery = 6,
    }
}
