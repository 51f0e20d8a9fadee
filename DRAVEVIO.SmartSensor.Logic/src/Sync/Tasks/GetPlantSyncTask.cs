/*
 * Fetches the plant list for the signed-in organization and stores it in the plant repository.
 * Without an organization ID it returns without any callback. Otherwise InvokeApiAsync reports the
 * job, and the success handler passes the response to PutAfterCleanAsync.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetPlantSyncTask : SyncTaskBase
    {
        private readonly PlantRepository _plantRepository;
        private readonly ISessionStore _sessionStore;
        private readonly ILocalization _localization;

        public GetPlantSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, ISessionStore sessionStore, PlantRepository plantRepository) : base(apiInvoker, connectivity)
        {
            _plantRepository = plantRepository;
            _sessionStore = sessionStore;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.GetPlant;

        protected override async Task ExecuteAsync()
        {
            var orgId = _sessionStore.AuthSession?.OrganizationID;
            // A null AuthSession and a session without an OrganizationID both end the task here,
            // silently.
            if (!orgId.HasValue)
                return;

            var jobName = _localization.GetString("Sync_GetPlants");
            // orgId is known to have a value here, but the nullable is passed on as it is.
            await InvokeApiAsync(jobName, PlantApi.GetPlantList(orgId).OnSuccess(async response =>
            {
                await _plantRepository.PutAfterCleanAsync(response);
            }));
        }
    }
}
