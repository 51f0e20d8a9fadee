/*
 * Downloads configuration data once, then the broadcast notification file, as one sync step.
 * ExecuteAsync starts the config use case with this object as its callback and then waits on a
 * TaskCompletionSource. When the config download fails, its callback ends the wait. When it
 * succeeds, its callback starts the broadcast download, and each broadcast callback except start
 * ends the wait. The broadcast job is reported under its own ChangeLog rather than the one being
 * synced.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.BroadcastNotification;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetConfigDataSyncTask : SyncTaskBase, GetConfigDataUseCase.ICallback, DownloadBroadcastNotificationUseCase.ICallback
    {
        private readonly GetConfigDataUseCase _getConfigDataUseCase;
        private readonly DownloadBroadcastNotificationUseCase _downloadBroadcastUseCase;
        /// <summary>
        /// Created once per instance and never reset, so after a run has set it, a later run on the
        /// same instance does not wait. It is set with TrySetResult, so several completing
        /// callbacks don't throw.
        /// </summary>
        private readonly TaskCompletionSource<bool> _isCompleted;
        private readonly ILocalStorage _localStorage;
        private readonly ILocalization _localization;

        private string _getConfigJobName;
        private string _getBroadcastJobName;
        private ChangeLog _getBroadcastChangeLog;

        public GetConfigDataSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalStorage localStorage, ILocalization localization, GetConfigDataUseCase getConfigDataUse, DownloadBroadcastNotificationUseCase downloadBroadcastUseCase) : base(apiInvoker, connectivity)
        {
            _getConfigDataUseCase = getConfigDataUse;
            _downloadBroadcastUseCase = downloadBroadcastUseCase;
            _localStorage = localStorage;
            _localization = localization;
            _isCompleted = new TaskCompletionSource<bool>();
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.GetConfigData;

        protected override async Task ExecuteAsync()
        {
            // The cancel comes before the check, so it runs whether or not config data is already
            // stored.
            _getConfigDataUseCase.CancelDownloadOnCache();
            // Only a missing config date triggers a download. When a date is stored, the job is
            // reported done straight away and the broadcast file is not fetched.
            if (!HasConfigData())
            {
                _getConfigJobName = _localization.GetString("Sync_GetConfigData");
                Callback?.OnSyncJobStart(ChangeLog, _getConfigJobName);
                await _getConfigDataUseCase.ExecuteAsync(null, this);
                // Awaiting the use case is not enough, because results arrive through the
                // callbacks; this waits until one of them calls TrySetResult.
                await _isCompleted.Task;
            }
            else
            {
                Callback.OnSyncJobDone(ChangeLog);
            }
        }

        async void GetConfigDataUseCase.ICallback.OnGetConfigSuccess()
        {
            Callback?.OnSyncJobSuccess(ChangeLog, _getConfigJobName);
            await DownloadBroadcastNotificationFileAsync();
        }

        void GetConfigDataUseCase.ICallback.OnGetConfigFail(ApiError error)
        {
            Callback?.OnSyncJobStop(ChangeLog, _getConfigJobName, error);
            _isCompleted.TrySetResult(true);
        }

        private bool HasConfigData()
        {
            // True when a non-null DateTime is stored under "ConfigurationDate".
            return _localStorage.GetData<DateTime?>("ConfigurationDate").HasValue;
        }

        private async Task DownloadBroadcastNotificationFileAsync()
        {
            _getBroadcastJobName = _localization.GetString("Sync_GetBroadcastNotification");
            // A separate ChangeLog, typed BroadcastNotification with a Get method, makes the
            // callback show the broadcast download as its own entry.
            _getBroadcastChangeLog = new ChangeLog { Type = EntityType.BroadcastNotification, Method = Common.DataModels.Enums.ChangeMethod.Get };
            await _downloadBroadcastUseCase.ExecuteAsync(null, this);
        }

        void DownloadBroadcastNotificationUseCase.ICallback.OnDownloadFileStart()
        {
            Callback?.OnSyncJobStart(_getBroadcastChangeLog, _getBroadcastJobName);
        }

        void DownloadBroadcastNotificationUseCase.ICallback.OnDownloadFileCancel()
        {
            // Ends the wait without reporting an outcome for the broadcast job that
            // OnDownloadFileStart began.
            _isCompleted.TrySetResult(true);
        }

        void DownloadBroadcastNotificationUseCase.ICallback.OnDownloadFileSuccess()
        {
            Callback?.OnSyncJobSuccess(_getBroadcastChangeLog, _getBroadcastJobName);
            _isCompleted.TrySetResult(true);
        }

        void DownloadBroadcastNotificationUseCase.ICallback.OnDownloadFileFail(ApiError error)
        {
            Callback?.OnSyncJobFail(_getBroadcastChangeLog, _getBroadcastJobName, error);
            _isCompleted.TrySetResult(true);
        }
    }
}
