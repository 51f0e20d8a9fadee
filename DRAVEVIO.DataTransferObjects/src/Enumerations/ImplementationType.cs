/*
 * Implementation kinds: stored procedure, method, or both mixed, with Undefined as the default 0.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ImplementationType
    {
        Undefined,
        StoredProcedure,
        Method,
        Mixed
    }
}
