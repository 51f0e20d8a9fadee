using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.User;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// User Profile API interface according to Refit
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IUserProfileApi
    {
        /// <summary>
        /// Gets user profile
        /// </summary>
        /// <returns></returns>
        [Get("/UserProfile")]
        Task<UserProfileResponseDTO> GetUserProfileAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Sets user preferred unit standard (Metric or imperial)
        /// </summary>
        /// <param name="standard"></param>
        /// <returns></returns>
        [Post("/UserProfile")]
        Task SetPreferredUnitStandardAsync([AliasAs("standard")] MeasurementUnitStandard standard);

        /// <summary>
        /// Update user profile
        /// </summary>
        /// <param name="requestDto"></param>
        /// <returns></returns>
        [Put("/UserProfile")]
        Task UpdateUserProfileAsync(UserProfileRequestDTO requestDto);
    }
}
