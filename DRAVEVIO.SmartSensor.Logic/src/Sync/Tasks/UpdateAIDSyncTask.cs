/*
 * Sends a sensor's authentication ID to the server for the asset named by the change log. The
 * asset is found locally by matching its DeviceID to ChangeLog.EntityId. If none matches, the job
 * is reported done and no request is sent. Otherwise the sensor identifier, the sensor type as an
 * int and the asset's AuthenticationID go to the sensor API through InvokeApiAsync.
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
    public class UpdateAIDSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly ILocalization _localization;

        public UpdateAIDSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, AssetRepository assetRepository) : base(apiInvoker, connectivity)
        {
            _assetRepository = assetRepository;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.UpdateAID;

        protected override async Task ExecuteAsync()
        {
            // Matches on DeviceID, not on UniqueID as the other asset tasks here do.
            var asset = await _assetRepository.FindAsync(a => a.DeviceID.Equals(ChangeLog.EntityId));
            if (asset == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            var jobName = _localization.GetString("Sync_UpdateAID");
            await InvokeApiAsync(jobName,
                SensorApi.PostSensorAID(asset.Sensor.SensorIdentifier, (int)asset.SensorType, asset.AuthenticationID));
        }
    }
}
