/*
 * Runs one change log entry as a sync job and reports its progress to an optional callback. The
 * public ExecuteAsync stores the change log and callback, then hands off to the subclass's
 * ExecuteAsync, which reads them through the protected properties. Subclasses send their requests
 * through InvokeApiAsync. It reports the job's start, then a success, stop or fail, and maps that
 * outcome to a SyncResult.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base
{
    public abstract class SyncTaskBase : ISyncTask
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly IConnectivityManager _connectivityManager;

        public abstract ChangeLogTaskId Id { get; }

        /// <summary>
        /// Set by the public ExecuteAsync before the subclass body runs, and left in place
        /// afterwards.
        /// </summary>
        protected ChangeLog ChangeLog { get; private set; }
        protected ISyncJobCallback Callback { get; private set; }

        protected enum SyncResult
        {
            None,
            Success,
            Fail,
            NoNetwork
        }

        protected abstract Task ExecuteAsync();

        public SyncTaskBase(IApiInvoker apiInvoker, IConnectivityManager connectivityManager)
        {
            _apiInvoker = apiInvoker;
            _connectivityManager = connectivityManager;
        }

        public async Task ExecuteAsync(ChangeLog changeLog, ISyncJobCallback callback)
        {
            ChangeLog = changeLog;
            Callback = callback;
            await ExecuteAsync();
        }

        protected async Task<SyncResult> InvokeApiAsync<T>(string jobName, IApiCall<T> apiCall)
        {
            // The handlers below capture and set this value. It stays None unless one of them runs
            // before the invoker's task completes.
            var result = SyncResult.None;
            Callback?.OnSyncJobStart(ChangeLog, jobName);
            await _apiInvoker.InvokeAsync<T>(apiCall
                .OnSuccess(response =>
                {
                    // A call that waits for the network succeeds offline with false (not sent): being
                    // offline counts as a stop.
                    if (response is false)
                    {
                        Callback?.OnSyncJobStop(ChangeLog, jobName, null);
                        result = SyncResult.NoNetwork;
                        return;
                    }
                    Callback?.OnSyncJobSuccess(ChangeLog, jobName);
                    result = SyncResult.Success;
                })
                .OnFailure(apiError =>
                {
                    // Being offline at failure time outranks the error code: the job stops with
                    // NoNetwork whatever the error was.
                    if (!_connectivityManager.IsNetworkAvailable())
                    {
                        Callback?.OnSyncJobStop(ChangeLog, jobName, apiError);
                        result = SyncResult.NoNetwork;
                    }
                    else if (apiError.ErrorCode == ApiErrorCode.NetworkError || apiError.ErrorCode == ApiErrorCode.Gone
                        || apiError.ErrorCode == ApiErrorCode.RequestTimeout || apiError.ErrorCode == ApiErrorCode.Canceled)
                    {
                        Callback?.OnSyncJobStop(ChangeLog, jobName, apiError);
                        result = SyncResult.Fail;
                    }
                    else
                    {
                        // Every other error code is reported to the callback as a real failure.
                        Callback?.OnSyncJobFail(ChangeLog, jobName, apiError);
                        result = SyncResult.Fail;
                    }
                }));
            return result;
        }
    }
}
