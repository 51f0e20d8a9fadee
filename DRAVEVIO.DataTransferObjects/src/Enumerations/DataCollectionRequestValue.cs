/*
 * States of a data collection request, from Undefined 0 through Pending and Completed to Error 3.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DataCollectionRequestValue
    {
        Undefined =  0,
        Pending =  1,
        Completed =  2,
        Error =  3
    }
}
