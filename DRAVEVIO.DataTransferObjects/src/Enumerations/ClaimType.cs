using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enum to define claim to store data to Azure AD B2C user profile
    ///  This is important to keep backward compatible of old claimtypes defined in Cloud Core.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ClaimType
    {
        /// <summary>
        /// Numbers must stay fixed to keep existing claim types valid.
        /// </summary>
        FirstName = 1
       , Country = 2
       , GISNumber = 3
       , IDToken = 4
       , IsManagedUserRequestAllowed = 5
       , IsOrganizationAdmin = 6
       , IsPrivateOrganization = 7
       , IsSuperAdmin = 8
       , IsTrustedOrganization = 9
       , LastName = 10
       , OrganizationID = 11
       , OrganizationName = 12
       , UserID = 13
       , UserName = 14
       , UserRegistrationType = 15
       , AdminRoleType = 16
    }
}
