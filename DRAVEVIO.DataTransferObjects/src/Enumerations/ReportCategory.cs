/*
 * Report categories, with Undefined as 0, which is the enum's default value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ReportCategory
    {
        Undefined = 0,
        AssetType = 1,
        Organization = 2
    }
}
