/*
 * Motor output winding connection, with Delta as 0 and Star as 1, serialized by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum OutputPowerConnectionType
    {
        Delta = 0,
        Star  = 1
    }
}
