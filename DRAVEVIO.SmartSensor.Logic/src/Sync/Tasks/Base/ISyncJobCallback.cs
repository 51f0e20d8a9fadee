using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base
{
    /// <summary>
    /// Notifications a sync task sends while it processes one change log entry.
    /// </summary>
    public interface ISyncJobCallback
    {
        void OnSyncJobStart(ChangeLog changeLog, string message);
        void OnSyncJobSuccess(ChangeLog changeLog, string message);
        /// <summary>
        /// Carries the ApiError that made the job fail.
        /// </summary>
        void OnSyncJobFail(ChangeLog changeLog, string message, ApiError error);

        /// <summary>
        /// Job done, both in case of success or fail.
        /// </summary>
        /// <param name="changeLog"></param>
        void OnSyncJobDone(ChangeLog changeLog);

        /// <summary>
        /// Job has been stopped before it ends.
        /// </summary>
        /// <param name="changeLog"></param>
        /// <param name="message"></param>
        /// <param name="error"></param>
        void OnSyncJobStop(ChangeLog changeLog, string message, ApiError error);
    }
}
