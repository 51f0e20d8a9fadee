/*
 * Unit systems, serialized to JSON by name rather than by number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MeasurementUnitStandard
    {
        Metric = 1,
        Imperial = 2
    }
}
