/*
 * Sends a decommission request for the asset carried in the change log's Parameter. The job is
 * labelled with the asset's name through the localized Sync_DecommissionAsset template.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class DecommissionAssetSyncTask : SyncTaskBase
    {
        private readonly ILocalization _localization;

        public DecommissionAssetSyncTask(
            IApiInvoker apiInvoker,
            IConnectivityManager connectivity,
            ILocalization localization) : base(apiInvoker, connectivity)
        {
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.DecommissionAsset;

        protected override async Task ExecuteAsync()
        {
            // When Parameter is null or is not an AssetSensorResponse, the method returns without
            // sending a request and without reporting the entry done.
            if (ChangeLog.Parameter is AssetSensorResponse asset)
            {
                var jobName = string.Format(_localization.GetString("Sync_DecommissionAsset"), asset.AssetName);
                await InvokeApiAsync(jobName, AssetApi.DecommissionAsset(asset));
            }
        }
    }
}
