/*
 * Log severities from Undefined 0 through Error, Warning and Info to Debug 4, sent as names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LogLevel
    {
        Undefined,
        Error,
        Warning,
        Info,
        Debug
    }
}
