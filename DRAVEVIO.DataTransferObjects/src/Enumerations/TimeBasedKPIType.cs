/*
 * Time-based KPI kinds coded 1 to 4 and serialized by name. Zero matches no member.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TimeBasedKPIType
    {
        ConditionIndex  = 1,
        AnomalyDetection    = 2,
        RawData             = 3,
        FFTData             = 4
    }
}
