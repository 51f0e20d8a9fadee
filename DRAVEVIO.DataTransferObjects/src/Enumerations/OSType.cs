/*
 * Mobile operating systems, written to JSON by their member names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum OSType
    {
        Android = 1,
        IOS = 2        
    }
}
