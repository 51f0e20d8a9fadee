/*
 * Converts each sign-in request model into the single OAuth2 token request DTO. The base converter
 * fills the device and client fields every request shares; each subclass then sets its grant type
 * and its own credential. Members a grant does not use stay at their defaults.
 */
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    /// <summary>
    /// Each sign-in request becomes the one token request with its grant type and credential.
    /// </summary>
    public abstract class LoginRequestConverterBase<TRequest> : ITypeConverter<TRequest, OAuth2LoginRequestDTO>
        where TRequest : LoginRequestBase
    {
        /// <summary>
        /// The destination AutoMapper passes in is ignored; a new DTO is always built and returned.
        /// </summary>
        public OAuth2LoginRequestDTO Convert(TRequest source, OAuth2LoginRequestDTO destination, ResolutionContext context)
        {
            var request = new OAuth2LoginRequestDTO { deviceUID = source.DeviceUid, clientId = source.ClientId };
            // Runs after the shared fields are set, so a subclass could overwrite them.
            Fill(source, request);
            return request;
        }

        /// <summary>
        /// Must set the grant type and the credential that goes with it.
        /// </summary>
        protected abstract void Fill(TRequest source, OAuth2LoginRequestDTO request);
    }

    public class RefreshTokenRequestConverter : LoginRequestConverterBase<RefreshTokenRequest>
    {
        protected override void Fill(RefreshTokenRequest source, OAuth2LoginRequestDTO request)
        {
            // Also carries the refresh token; no secret or key is sent.
            request.grantType = GrantType.refresh_token;
            request.refreshToken = source.RefreshToken;
        }
    }

    public class LoginClientCredentialsRequestConverter : LoginRequestConverterBase<LoginClientCredentialsRequest>
    {
        protected override void Fill(LoginClientCredentialsRequest source, OAuth2LoginRequestDTO request)
        {
            // Sends the client secret and the requested scope.
            request.grantType = GrantType.client_credentials;
            request.clientSecret = source.ClientSecret;
            request.scope = source.Scope;
        }
    }

    public class LoginApiKeyRequestConverter : LoginRequestConverterBase<LoginApiKeyRequest>
    {
        protected override void Fill(LoginApiKeyRequest source, OAuth2LoginRequestDTO request)
        {
            request.grantType = GrantType.api_key;
            request.apiKey = source.ApiKey;
        }
    }

    public class LoginIdTokenRequestConverter : LoginRequestConverterBase<LoginIdTokenRequest>
    {
        protected override void Fill(LoginIdTokenRequest source, OAuth2LoginRequestDTO request)
        {
            request.grantType = GrantType.id_token;
            request.idToken = source.IdToken;
        }
    }
}
