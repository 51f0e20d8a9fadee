/*
 * Login request for the OAuth 2 flows, carrying the GrantType, device UID, client ID and secret,
 * scope, refresh token, API key and ID token.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class OAuth2LoginRequestDTO : BaseDTO
    {
        public GrantType grantType { get; set; }
        public string deviceUID { get; set; }
        public string clientId { get; set; }
        public string clientSecret { get; set; }
        public string scope { get; set; }
        public string refreshToken { get; set; }
        public string apiKey { get; set; }
        public string idToken { get; set; }
    }
}
