/*
 * States a report can be in, coded 1 to 6. The default zero matches no member.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ReportState
    {
        Requested = 1,
        Revoked = 2,
        Rejected = 3,
        Completed = 4,
        Pending = 5,
        Error = 6
    }
}
