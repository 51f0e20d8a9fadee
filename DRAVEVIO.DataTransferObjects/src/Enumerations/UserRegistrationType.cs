/*
 * Registration kinds, serialized by name. Apart from Undefined, two members carry an
 * ADFSClaimValueAttribute string and two carry an OIDClaimValueAttribute string, so a lookup by
 * one attribute kind sees only its two members.
 */
using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// User registration type.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UserRegistrationType
    {
        Undefined = 0,
        [ADFSClaimValueAttribute("Self-registered Users")]
        SelfRegisteredUser = 1,

        [ADFSClaimValueAttribute("Managed External Users")]
        ManagedExternalUser = 2,
        
        [OIDClaimValueAttribute("internal")]
        Internal = 3,

        [OIDClaimValueAttribute("external")]
        External = 4
    }
}
