/*
 * Fetches an organization's asset groups: the service answer is mapped to a list of
 * AssetGroupResponse models by AutoMapper, using the map this file's profile registers.
 */
using System.Collections.Generic;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class AssetGroupApi : BaseApi<IAssetGroupApi>
    {
        /// <summary>
        /// The service is called only when CreateApiCall's wrapper invokes the lambda, and the
        /// organization id is captured from this call.
        /// </summary>
        public static IApiCall<List<AssetGroupResponse>> GetAssetGroup(int organizationId) =>
            CreateApiCall(async () => Map<List<AssetGroupResponse>>(await Api.GetAssetGroupAsync(organizationId)));

        protected override Profile ProvideMapProfile() => new AssetGroupApiProfile();
    }

    internal class AssetGroupApiProfile : Profile
    {
        public AssetGroupApiProfile()
        {
            // Members pair by name only, so a renamed DTO field leaves its model property at its
            // default.
            CreateMap<AssetGroupWithCountResponseDTO, AssetGroupResponse>();
        }
    }
}
