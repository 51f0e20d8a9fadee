/*
 * Picture categories for an asset, sent as names in JSON; 0 means undefined.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AssetPictureType
    {
        Undefined = 0,
        AssetImage = 1,
        NameplateImage = 2,
        Attachment = 3
    }
}
