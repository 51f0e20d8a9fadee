using DRAVEVIO.DataTransferObjects.User;
using System.Threading.Tasks;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// User API interface according to Refit
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IUserApi
    {

        /// <summary>
        /// Join User Organization using organization name
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [Put("/User/Organization")]
        Task<UserOrganizationResponseDTO> JoinOrganizationViaNameAsync([Body]UserOrganizationRequestDTO request);

        /// <summary>
        /// Create User Organization
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [Post("/User/Organization")]
        Task<UserOrganizationResponseDTO> CreateOrganizationAsync([Body]UserOrganizationRequestDTO request);

        /// <summary>
        /// Make User Request to join organization via email.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [Post("/User/OrganizationReference")]
        Task<UserOrganizationResponseDTO> JoinOrganizationViaEmailAsync([Body]UserOrganizationReferenceRequestDTO request);

        /// <summary>
        /// Creates Default Organization for User
        /// </summary>
        /// <returns></returns>
        [Post("/User/PrivateOrganization")]
        Task<UserOrganizationResponseDTO> JoinPrivateOrganizationAsync();


        /// <summary>
        /// User join with private organization
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [Put("/User/PrivateOrganization")]
        Task<UserOrganizationResponseDTO> ConvertPrivateOrganizationAsync([Body]UserOrganizationRequestDTO request);

        /// <summary>
        /// User deletes himself to the organizaiton
        /// </summary>
        /// <returns></returns>
        [Delete("/User/Organization")]
        Task DeleteUserFromOrganizationAsync();

        /// <summary>
        /// User fetches the organization history
        /// </summary>
        /// <returns></returns>
        [Get("/User/OrganizationHistory")]
        Task<System.Collections.Generic.List<UserOrganizationResponseDTO>> GetOrganizationHistoryAsync(System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// User fetches the Organizations having access 
        /// </summary>
        /// <returns></returns>
        [Get("/User/Organization")]
        Task<System.Collections.Generic.List<UserOrganizationResponseDTO>> GetAccessibleOrganizationsAsync();

        /// <summary>
        /// Delete the Account
        /// </summary>
        /// <returns></returns>
        [Post("/User/Delete")]
        Task DeleteAccountAsync();

        /// <summary>
        /// Get user by Email or Username
        /// </summary>
        /// <param name="userName">e-mail address or username</param>
        /// <returns></returns>
        [Get("/User")]
        Task<UserResponseDTO> GetUserAsync(string userName);
    }
}
