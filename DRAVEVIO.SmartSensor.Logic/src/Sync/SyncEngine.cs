/*
 * Runs one sync pass at a time. Each queued change log goes through RunAsync to the sync task
 * whose Id matches its task id. The task reports back through the ISyncJobCallback members, which
 * pass the progress on to the optional engine callback. A task that reports a stop is marked in
 * _stopped, so StartAsync keeps its change queued. After the queue, a fixed list of download tasks
 * runs on newly created change logs. A single-slot semaphore stops passes from overlapping, and
 * the finally block resets the stop set and releases the slot before the callback hears that the
 * pass ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    /// <summary>
    /// Sends the queued changes to the cloud, then refreshes the local data from it. A change whose
    /// task stopped (no network, timeout) stays queued for the next run; any other end removes it.
    /// </summary>
    public class SyncEngine : ISyncEngine, ISyncJobCallback
    {
        /// <summary>
        /// Download tasks that run after every queued change, in this order. Each one gets a new
        /// change log from ChangeLogQueue.Create, so none of them reaches the queue removal step in
        /// StartAsync.
        /// </summary>
        private static readonly ChangeLogTaskId[] RefreshTasks =
        {
            ChangeLogTaskId.GetConfigData, ChangeLogTaskId.GetAssetTypes, ChangeLogTaskId.GetAssetGroups,
            ChangeLogTaskId.GetPlant, ChangeLogTaskId.GetAssets, ChangeLogTaskId.GetEvents
        };

        private readonly ChangeLogQueue _queue;
        private readonly IEnumerable<ISyncTask> _tasks;
        private readonly IAppLogger _logger;
        /// <summary>
        /// One slot, held for the whole pass including the refresh tasks; WaitAsync(0) returns
        /// false at once instead of waiting.
        /// </summary>
        private readonly SemaphoreSlim _running = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Change logs whose task called OnSyncJobStop during the current pass. It is filled only
        /// by that callback and emptied when the pass ends.
        /// </summary>
        private readonly HashSet<ChangeLog> _stopped = new HashSet<ChangeLog>();
        /// <summary>
        /// Optional listener: every notification checks it for null, so the engine also runs
        /// without one.
        /// </summary>
        private ISyncEngineCallback _callback;

        public SyncEngine(ChangeLogQueue queue, IEnumerable<ISyncTask> tasks, IAppLogger logger)
        {
            _queue = queue;
            _tasks = tasks;
            _logger = logger;
        }

        public void SetSyncEngineCallback(ISyncEngineCallback callback)
        {
            _callback = callback;
        }

        public async Task StartAsync()
        {
            // A run already going picks up what is queued; a second one would send it twice.
            if (!await _running.WaitAsync(0))
                return;
            try
            {
                if (_callback != null)
                    await _callback.OnSyncProcessStartAsync();
                // Queued changes are processed one at a time in GetAll order, each awaited before
                // the next. A change with no matching task returns from RunAsync without a stop
                // mark, so it is removed.
                foreach (var changeLog in _queue.GetAll())
                {
                    await RunAsync(changeLog);
                    // Remove both tests the mark and clears it. True means the task stopped, so
                    // the change stays queued for the next run. False (success, failure, exception
                    // or no task) takes it out of the queue.
                    if (!_stopped.Remove(changeLog))
                        _queue.Remove(changeLog);
                }
                foreach (var taskId in RefreshTasks)
                    await RunAsync(ChangeLogQueue.Create(taskId));
            }
            finally
            {
                // Refresh tasks that stop still leave marks here, because their logs never reach
                // the Remove above. Clearing drops those marks, and any left by an exception that
                // ended the loop early.
                _stopped.Clear();
                // The slot is released before the finish callback runs, so a new pass started from
                // that callback is not turned away.
                _running.Release();
                if (_callback != null)
                    await _callback.OnSyncProcessFinishAsync();
            }
        }

        /// <summary>
        /// Only queues an error report of the app log with the log file attached. It is sent by the
        /// next StartAsync like any other queued change.
        /// </summary>
        public void CreateCrashLog()
        {
            _queue.Add(ChangeLogTaskId.AddLogReport, null, new AppLogRequestBase
            {
                LogType = LogType.App,
                LogLevel = LogLevelType.Error,
                FeedbackMessage = "Crash",
                AttachLogFile = true
            });
        }

        /// <summary>
        /// Uses the first task whose Id matches; with none, nothing runs and no event is sent. An
        /// exception is logged and reported as Fail but not rethrown, so one failing task does not
        /// end the pass. Because the change was not marked stopped, it is also removed from the
        /// queue.
        /// </summary>
        private async Task RunAsync(ChangeLog changeLog)
        {
            var taskId = ChangeLogQueue.GetTaskId(changeLog);
            var task = _tasks.FirstOrDefault(t => t.Id == taskId);
            if (task == null)
                return;
            try
            {
                await task.ExecuteAsync(changeLog, this);
            }
            catch (Exception ex)
            {
                _logger.Log($"Sync task {taskId} failed: {ex}", LogLevel.Error);
                OnSyncJobEvent(changeLog, ex.Message, JobStatus.Fail);
            }
        }

        private void OnSyncJobEvent(ChangeLog changeLog, string message, JobStatus status)
        {
            _callback?.OnSyncJobEvent(changeLog, message, status);
        }

        /// <summary>
        /// The start status follows the change's method: Get reports Downloading, any other method
        /// reports Uploading.
        /// </summary>
        void ISyncJobCallback.OnSyncJobStart(ChangeLog changeLog, string message) =>
            OnSyncJobEvent(changeLog, message, changeLog.Method == ChangeMethod.Get ? JobStatus.Downloading : JobStatus.Uploading);

        void ISyncJobCallback.OnSyncJobSuccess(ChangeLog changeLog, string message) => OnSyncJobEvent(changeLog, message, JobStatus.Success);

        void ISyncJobCallback.OnSyncJobFail(ChangeLog changeLog, string message, ApiError error) => OnSyncJobEvent(changeLog, message, JobStatus.Fail);

        /// <summary>
        /// Done sends no event; the success, fail or stop call has already reported the outcome.
        /// </summary>
        void ISyncJobCallback.OnSyncJobDone(ChangeLog changeLog)
        {
        }

        /// <summary>
        /// This is the only path that keeps a change queued; the listener still sees it as Fail.
        /// </summary>
        void ISyncJobCallback.OnSyncJobStop(ChangeLog changeLog, string message, ApiError error)
        {
            _stopped.Add(changeLog);
            OnSyncJobEvent(changeLog, message, JobStatus.Fail);
        }
    }
}
