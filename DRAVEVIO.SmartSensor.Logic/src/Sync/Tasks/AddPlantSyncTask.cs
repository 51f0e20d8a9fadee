/*
 * Uploads a plant that was created locally. It looks up the plant named by the change log entry,
 * posts it through the plant API, and on success swaps the local record for the server's response.
 * When no matching local plant exists, the entry is reported done and no request is made.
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
    public class AddPlantSyncTask : SyncTaskBase
    {
        public AddPlantSyncTask(
            IApiInvoker apiInvoker,
            IConnectivityManager connectivity,
            ILocalization localization,
            PlantRepository plantRepository) : base(apiInvoker, connectivity)
        {
            _plantRepository = plantRepository;
            _localization = localization;
        }

        private readonly PlantRepository _plantRepository;

        private readonly ILocalization _localization;

        public override ChangeLogTaskId Id => ChangeLogTaskId.AddPlant;

        protected override async Task ExecuteAsync()
        {
            // ChangeLog.EntityId is compared with the plant's UniqueID, so the change log entry
            // must carry the plant's local unique id and not a server id.
            var addPlant = await _plantRepository.FindAsync(a => a.UniqueID.Equals(ChangeLog.EntityId));
            if (addPlant == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            // On success, the local record is removed and the response stored in its place, so only
            // the server's copy remains; a failed request keeps the local record for the retry.
            var jobName = string.Format(_localization.GetString("Sync_AddPlant"), addPlant.PlantName);
            await InvokeApiAsync(
                jobName,
                PlantApi.AddPlant(addPlant).OnSuccess(
                    async response =>
                    {
                        // The delete is awaited before the put, so the locally created row is
                        // removed by its own identity before the server's record is stored.
                        await _plantRepository.DeleteAsync(addPlant);
                        await _plantRepository.PutAsync(response);
                    }));
        }
    }
}
