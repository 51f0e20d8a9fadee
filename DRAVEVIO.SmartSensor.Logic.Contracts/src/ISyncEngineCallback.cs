/*
 * Defines the job states and the callback interface notified when a sync process starts and
 * finishes, and for each job event with its ChangeLog, a message and a JobStatus.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public enum JobStatus
    {
        Uploading,
        Downloading,
        Success,
        Fail
    }

    public interface ISyncEngineCallback
    {
        Task OnSyncProcessStartAsync();

        Task OnSyncProcessFinishAsync();

        void OnSyncJobEvent(ChangeLog changeLog, string message, JobStatus status);
    }
}
