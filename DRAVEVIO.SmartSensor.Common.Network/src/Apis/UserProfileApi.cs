/*
 * Reads and edits the signed-in user's profile and sets the preferred unit standard. Inputs are
 * mapped to DTO types or enums before the service call. The profile answer maps to
 * UserProfileResponse, and updates report true once the awaited call finishes.
 */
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
    public class UserProfileApi : BaseApi<IUserProfileApi>
    {
        public static IApiCall<UserProfileResponse> GetUserProfile(CancellationToken cancellationToken) =>
            CreateApiCall(async () => Map<UserProfileResponse>(await Api.GetUserProfileAsync(cancellationToken)));

        /// <summary>
        /// The model enum is converted to the DTO enum by AutoMapper, matching by name, else by
        /// number.
        /// </summary>
        public static IApiCall<bool> SetPreferredUnitStandard(DataModels.Enums.MeasurementUnitStandard standard) =>
            CreateApiCall(async () =>
            {
                await Api.SetPreferredUnitStandardAsync(Map<DataTransferObjects.Enumerations.MeasurementUnitStandard>(standard));
                return true;
            });

        /// <summary>
        /// Members of the edit request pair with the profile request DTO by name.
        /// </summary>
        public static IApiCall<bool> UpdateUserProfile(UserProfileEditRequest request) =>
            CreateApiCall(async () =>
            {
                await Api.UpdateUserProfileAsync(Map<UserProfileRequestDTO>(request));
                return true;
            });

        protected override Profile ProvideMapProfile() => new UserProfileApiProfile();
    }

    internal class UserProfileApiProfile : Profile
    {
        public UserProfileApiProfile()
        {
            CreateMap<UserProfileResponseDTO, UserProfileResponse>();
            CreateMap<UserProfileEditRequest, UserProfileRequestDTO>();
        }
    }
}
