/*
 * Reporting period lengths from hourly to yearly, coded 1 to 5 and serialized by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PeriodType
    {
        Hourly = 1,
        Daily = 2,
        Weekly = 3,
        Monthly = 4,
        Yearly = 5
    }
}
