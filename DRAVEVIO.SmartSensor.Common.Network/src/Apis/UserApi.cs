/*
 * Reads the user's organization history, deletes the account and joins organizations by name or by
 * email. Requests map to the matching DTOs, and answers map to UserOrganizationResponse through
 * the CommonProfile map. Calls without an answer report true once finished.
 */
using System.Collections.Generic;
using System.Threading;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class UserApi : BaseApi<IUserApi>
    {
        public static IApiCall<List<UserOrganizationResponse>> GetOrganizationHistory(CancellationToken cancellationToken) =>
            CreateApiCall(async () => Map<List<UserOrganizationResponse>>(await Api.GetOrganizationHistoryAsync(cancellationToken)));

        /// <summary>
        /// The account delete takes no arguments and returns nothing, so true marks completion.
        /// </summary>
        public static IApiCall<bool> DeleteUser() =>
            CreateApiCall(async () =>
            {
                await Api.DeleteAccountAsync();
                return true;
            });

        /// <summary>
        /// The request model maps to the organization request DTO; the answer describes the joined
        /// organization.
        /// </summary>
        public static IApiCall<UserOrganizationResponse> JoinOrganizationViaName(JoinOrganizationViaNameRequest request) =>
            CreateApiCall(async () => Map<UserOrganizationResponse>(await Api.JoinOrganizationViaNameAsync(Map<UserOrganizationRequestDTO>(request))));

        /// <summary>
        /// Uses the reference DTO instead of the name DTO; the answer maps the same way as a join
        /// by name.
        /// </summary>
        public static IApiCall<UserOrganizationResponse> JoinOrganizationViaEmail(JoinOrganizationViaEmailRequest request) =>
            CreateApiCall(async () => Map<UserOrganizationResponse>(await Api.JoinOrganizationViaEmailAsync(Map<UserOrganizationReferenceRequestDTO>(request))));

        protected override Profile ProvideMapProfile() => new UserApiProfile();
    }

    internal class UserApiProfile : Profile
    {
        public UserApiProfile()
        {
            CreateMap<JoinOrganizationViaNameRequest, UserOrganizationRequestDTO>();
            CreateMap<JoinOrganizationViaEmailRequest, UserOrganizationReferenceRequestDTO>();
        }
    }
}
