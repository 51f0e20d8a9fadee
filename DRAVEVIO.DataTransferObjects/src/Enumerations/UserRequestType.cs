/*
 * Kinds of user request, coded 1 to 3 and written to JSON by name. Zero matches no member.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// User request type.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UserRequestType
    {
        UserGroupInvitation = 1,
        UserRemove = 2,
        VoucherRequest = 3
    }
}
