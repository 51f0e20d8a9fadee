/*
 * Posts a locally stored sensor feature request through the sensor API. The change log's entity id
 * is matched against the request's SensorIdentifier and against the asset's DeviceID. The asset is
 * used only to label the job, and the sensor identifier is shown instead when no asset matches. A
 * successful post deletes the stored request, and when no stored request exists the entry is
 * reported done.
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
    public class AddSensorFeatureSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;

        private readonly SensorFeatureRepository _sensorFeatureRepository;

        private readonly ILocalization _localization;

        public AddSensorFeatureSyncTask(
            IApiInvoker apiInvoker,
            IConnectivityManager connectivity,
            ILocalization localization,
            AssetRepository assetRepository,
            SensorFeatureRepository sensorFeatureRepository) : base(apiInvoker, connectivity)
        {
            _assetRepository = assetRepository;
            _sensorFeatureRepository = sensorFeatureRepository;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.AddSensorFeature;

        protected override async Task ExecuteAsync()
        {
            // This asset lookup runs even when no feature request exists, and its result only
            // feeds the job name.
            var asset = await _assetRepository.FindAsync(p => p.DeviceID == ChangeLog.EntityId);
            var featureRequest = await _sensorFeatureRepository.FindAsync(p => p.SensorIdentifier == ChangeLog.EntityId);
            if (featureRequest == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
            }
            else
            {
                var jobName = string.Format(
                    _localization.GetString("Sync_AddSensorFeature"),
                    asset?.AssetName ?? featureRequest.SensorIdentifier
                );
                var result = await InvokeApiAsync(jobName, SensorApi.PostSensorFeatures(featureRequest));
                if (result == SyncResult.Success)
                {
                    // The request is removed only on success; after a failed post it stays stored
                    // under the same sensor identifier.
                    await _sensorFeatureRepository.DeleteAsync(featureRequest);
                }
            }
        }
    }
}
