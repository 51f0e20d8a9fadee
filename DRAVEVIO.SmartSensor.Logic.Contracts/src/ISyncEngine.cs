/*
 * Contract for the sync engine: start syncing, create a crash log, and register the callback that
 * receives sync notifications.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public interface ISyncEngine
    {
        Task StartAsync();
        void CreateCrashLog();
        void SetSyncEngineCallback(ISyncEngineCallback callback);
    }
}
