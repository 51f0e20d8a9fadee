/*
 * Picture size variants, from full size down to thumbnail, serialized by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PictureSize
    {
        FullSize = 1,
        ReducedSize = 2,
        Thumbnail = 3
    }
}
