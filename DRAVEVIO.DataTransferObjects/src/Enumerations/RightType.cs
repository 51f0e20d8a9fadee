using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Right type, please always add new rights at the end of the list, so that the Id is increased automatically (without code modification)
    /// AssetFullControl 
    /// UserGroupFullControl
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RightType
    {
        /// <summary>
        /// Members are added only at the end, so existing numbers keep their meaning.
        /// </summary>
        Undefined = 0,
        AssetFullControl = 1,
        UserGroupFullControl = 2,
        UserGroupView = 3
    }
}
