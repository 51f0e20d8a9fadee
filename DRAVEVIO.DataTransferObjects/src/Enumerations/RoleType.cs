/*
 * Role kinds, with Undefined as 0, which is the enum's default value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RoleType
    {
        Undefined = 0,
        AssetRole = 1,
        UserRole = 2
    }
}
