/*
 * Log sources: Undefined and Backend take 0 and 1, then numbering jumps to Client at 4 and runs to
 * SensorError at 12.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum LogType
    {
        Undefined,
        Backend,
        Client = 4,
        Worker = 5,
        Database = 6,
        App = 7,
        Portal = 8,
        Gateway = 9,
        Ability = 10,
        ServIS = 11,
        SensorError = 12
    }
}
