/*
 * A sync task names its kind through Id and runs one change log asynchronously, with an
 * ISyncJobCallback whose methods cover start, success, failure, stop and completion.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base
{
    public interface ISyncTask
    {
        ChangeLogTaskId Id { get; }

        Task ExecuteAsync(ChangeLog changeLog, ISyncJobCallback syncJobCallback);
    }
}
