/*
 * Sends a local asset edit to the server. ExecuteAsync needs both the asset, found by a UniqueID
 * equal to ChangeLog.EntityId, and an EditAssetRequest as the change log parameter. If either is
 * missing, the job ends as done. Before sending, a plant reference in the request is resolved
 * against the local plant table to fill in the plant ID and location.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class UpdateAssetSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly PlantRepository _plantRepository;
        private readonly ILocalization _localization;

        public UpdateAssetSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, AssetRepository assetRepository, PlantRepository plantRepository) : base(apiInvoker, connectivity)
        {
            _assetRepository = assetRepository;
            _plantRepository = plantRepository;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.UpdateAsset;

        protected override async Task ExecuteAsync()
        {
            var editAsset = await _assetRepository.FindAsync(a => a.UniqueID.Equals(ChangeLog.EntityId));
            if (editAsset == null || !(ChangeLog.Parameter is EditAssetRequest editRequest))
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            // Only a non-empty PlantUniqueID is resolved; otherwise the request's plant fields are
            // sent as they are.
            if (!string.IsNullOrEmpty(editRequest.PlantUniqueID))
            {
                var plant = await _plantRepository.FindAsync(a => a.UniqueID.Equals(editRequest.PlantUniqueID));
                // If the plant isn't stored locally, PlantID and the coordinates are left
                // unchanged rather than cleared.
                if (plant != null)
                {
                    // The coordinates follow the plant, so an asset moved to another plant takes
                    // that plant's latitude and longitude.
                    editRequest.PlantID = plant.PlantID;
                    editRequest.LocationLatitude = plant.LocationLatitude;
                    editRequest.LocationLongitude = plant.LocationLongitude;
                }
                
            }

            var jobName = string.Format(_localization.GetString("Sync_EditAsset"), editAsset.AssetName);
            await InvokeApiAsync(jobName, AssetApi.EditAsset(editAsset, editRequest));
        }
    }
}
