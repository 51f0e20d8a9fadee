/*
 * Loads the asset-type catalogue and the package drop. Each service answer is mapped to its model
 * inside a call built by CreateApiCall, with the maps this group's profile supplies.
 */
using System.Collections.Generic;
using System.Threading;
using AutoMapper;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class AssetTypeApi : BaseApi<IAssetTypeApi>
    {
        public static IApiCall<List<AssetType>> GetAssetTypes() =>
            CreateApiCall(async () => Map<List<AssetType>>(await Api.GetAssetTypesAsync()));

        /// <summary>
        /// The token goes to the service method itself, not to the wrapper that maps the answer.
        /// </summary>
        public static IApiCall<PackageDrop> GetPackageDrop(CancellationToken cancellationToken) =>
            CreateApiCall(async () => Map<PackageDrop>(await Api.GetPackageDropAsync(cancellationToken)));

        /// <summary>
        /// Supplies the maps that the Map calls of this group use.
        /// </summary>
        protected override Profile ProvideMapProfile() => new AssetTypeApiProfile();
    }
}
