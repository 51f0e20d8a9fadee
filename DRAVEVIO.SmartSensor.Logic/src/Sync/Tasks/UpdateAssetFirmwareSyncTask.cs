/*
 * Reports a firmware version change for one asset to the server. The asset is looked up locally by
 * a UniqueID equal to ChangeLog.EntityId, and a missing asset ends the job as done. The firmware
 * version comes from ChangeLog.Parameter.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class UpdateAssetFirmwareSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly ILocalization _localization;

        public UpdateAssetFirmwareSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization,
            AssetRepository assetRepository) : base(apiInvoker, connectivity)
        {
            _assetRepository = assetRepository;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.UpdateAssetFirmware;

        protected override async Task ExecuteAsync()
        {
            var updateFwForAsset = await _assetRepository.FindAsync(a => a.UniqueID.Equals(ChangeLog.EntityId));
            if (updateFwForAsset == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            // The as-cast yields null for a parameter that isn't a string, and that null is passed
            // unchanged to the API call.
            var firmware = ChangeLog.Parameter as string;
            // The localized template receives the asset name at {0}, so the job shows which asset
            // it covers.
            var jobName = string.Format(_localization.GetString("Sync_EditFirmware"), updateFwForAsset.AssetName);
            await InvokeApiAsync(jobName, AssetApi.UpdateAssetFirmwareVersion(updateFwForAsset, firmware));
        }
    }
}
