using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Enumeration of all supported OAuth2.0 grant types supported in context of DTO's
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GrantType
    {
        /// <summary>
        /// Member names are lower snake case so the converter writes the exact OAuth2 strings.
        /// </summary>
        password,
        authorization_code,
        refresh_token,
        client_credentials,
        id_token,
        access_token,
        api_key
    }
}
