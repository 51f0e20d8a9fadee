/*
 * Fetches all event logs for the signed-in organization and stores them locally. Without an
 * organization ID the task returns without calling the callback at all. Otherwise InvokeApiAsync
 * reports the job, while the attached success handler hands the response to the event repository.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetEventSyncTask : SyncTaskBase
    {
        private readonly EventRepository _eventRepository;
        private readonly ISessionStore _sessionStore;
        private readonly ILocalization _localization;

        public GetEventSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity,  ILocalization localization, ISessionStore sessionStore, EventRepository eventRepository) : base(apiInvoker, connectivity)
        {
            _eventRepository = eventRepository;
            _sessionStore = sessionStore;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.GetEvents;

        protected override async Task ExecuteAsync()
        {
            var orgId = _sessionStore.AuthSession?.OrganizationID;
            // A missing session and a session without an organization ID both end the task here.
            if (!orgId.HasValue)
                return;

            var jobName = _localization.GetString("Sync_GetEvents");
            // Requests EventLogType.All, scoped to the organization ID read above; the response is
            // passed to PutAfterCleanAsync.
            await InvokeApiAsync(jobName, EventLogApi.GetEventLogs(EventLogType.All, orgId).OnSuccess(async response =>
            {
                await _eventRepository.PutAfterCleanAsync(response);
            }));
        }
    }
}
