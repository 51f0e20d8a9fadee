/*
 * Data source types numbered from 1 and written as names in JSON, so 0 is not a named member.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Data Source type
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DataSourceType
    {
        CommonSensor_DS = 1,
        RCM_DS = 2,
        RCM_4_DS = 3
    }
}
