/*
 * Exposes static factories for the authentication calls: refreshing a token, three login variants
 * and fetching a UTC timestamp. The refresh and every login funnel into LoginBearer, which maps
 * the request model to one OAuth2LoginRequestDTO, awaits the bearer-login endpoint and maps the
 * reply to LoginResponse. The work sits in a lambda handed to CreateApiCall, so these methods only
 * build the call object and send nothing themselves. AuthApiProfile supplies the maps, with a
 * dedicated converter for each request type and for the login reply.
 */
using AutoMapper;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using OAuth2LoginRequestDTO = DRAVEVIO.DataTransferObjects.User.OAuth2LoginRequestDTO;
using OAuth2LoginResponseDTO = DRAVEVIO.DataTransferObjects.User.OAuth2LoginResponseDTO;
using UTCTimeStampResponseDTO = DRAVEVIO.DataTransferObjects.User.UTCTimeStampResponseDTO;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class AuthApi : BaseApi<IAuthApi>
    {
        /// <summary>
        /// Refreshing a token goes to the same endpoint as logging in; only the converter that
        /// shapes the outgoing DTO differs.
        /// </summary>
        public static IApiCall<LoginResponse> RefreshToken(RefreshTokenRequest request)
            => LoginBearer(request);

        public static IApiCall<LoginResponse> Login(LoginClientCredentialsRequest request)
            => LoginBearer(request);

        public static IApiCall<LoginResponse> Login(LoginApiKeyRequest request)
            => LoginBearer(request);

        public static IApiCall<LoginResponse> Login(LoginIdTokenRequest request)
            => LoginBearer(request);

        public static IApiCall<UTCTimeStampResponse> GetUTCTime()
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetUTCTimeAsync();
                return Map<UTCTimeStampResponse>(responseDto);
            });
        }


        /// <summary>
        /// Private, so only the four public methods above reach it; the constraint keeps its
        /// argument a LoginRequestBase.
        /// </summary>
        private static IApiCall<LoginResponse> LoginBearer<TRequest>(TRequest loginRequest)
            where TRequest : LoginRequestBase
        {
            return CreateApiCall(async () =>
            {
                var requestDto = Map<OAuth2LoginRequestDTO>(loginRequest);
                var responseDto = await Api.LoginBearerAsync(requestDto);
                return Map<LoginResponse>(responseDto);
            });
        }

        /// <summary>
        /// Hands the base class the profile holding this API's maps.
        /// </summary>
        protected override Profile ProvideMapProfile()
            => new AuthApiProfile();
    }

    internal class AuthApiProfile : Profile
    {
        public AuthApiProfile()
        {
            // ConvertUsing gives the whole conversion to the named converter, so members of these
            // types are never matched by name.
            CreateMap<OAuth2LoginResponseDTO, LoginResponse>()
                .ConvertUsing<Mapping.Converters.LoginResponseConverter>();

            CreateMap<RefreshTokenRequest, OAuth2LoginRequestDTO>()
                .ConvertUsing<Mapping.Converters.RefreshTokenRequestConverter>();

            CreateMap<LoginClientCredentialsRequest, OAuth2LoginRequestDTO>()
                .ConvertUsing<Mapping.Converters.LoginClientCredentialsRequestConverter>();
            
            CreateMap<LoginApiKeyRequest, OAuth2LoginRequestDTO>()
                .ConvertUsing<Mapping.Converters.LoginApiKeyRequestConverter>();
            
            CreateMap<LoginIdTokenRequest, OAuth2LoginRequestDTO>()
                .ConvertUsing<Mapping.Converters.LoginIdTokenRequestConverter>();

            // A plain by-name map with no converter, unlike the login maps above it.
            CreateMap<UTCTimeStampResponseDTO, UTCTimeStampResponse>();

            // Misc
            CreateMap<DataTransferObjects.Enumerations.UserRegistrationType, DataModels.Enums.UserRegistrationType>();

        }
    }
}
