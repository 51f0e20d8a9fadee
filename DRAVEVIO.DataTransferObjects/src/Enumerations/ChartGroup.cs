/*
 * Chart groups numbered from 1, so a default 0 names no member.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ChartGroup
    {
        Dashboard = 1,
        Statistics = 2,
        FAQ = 3
    }
}
