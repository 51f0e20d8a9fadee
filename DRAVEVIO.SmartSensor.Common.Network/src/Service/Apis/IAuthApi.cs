using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.User;
using Refit;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis.Helpers;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Auth API interface according to Refit
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IAuthApi
    {
        /// <summary>
        /// Get the UTC time from the server
        /// </summary>
        /// <returns></returns>
        [Get("/Auth/UTCTime")]
        Task<UTCTimeStampResponseDTO> GetUTCTimeAsync();

        /// <summary>
        /// Login using the OAuth2 backend server
        /// </summary>
        /// <returns></returns>
        [Post("/Auth/BearerOAuth2")]
        [DoNotLogContent]
        Task<OAuth2LoginResponseDTO> LoginBearerAsync([Body]OAuth2LoginRequestDTO deviceLoginRequest);


    }
}
