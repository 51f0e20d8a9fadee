/*
 * Restores a sensor's pass key on the server from the SensorInformation held in the change log
 * parameter.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class UpdatePasswordSyncTask : SyncTaskBase
    {
        private readonly ILocalization _localization;

        public UpdatePasswordSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization) : base(apiInvoker, connectivity)
        {
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.UpdatePasskey;

        protected override async Task ExecuteAsync()
        {
            var parameter = ChangeLog.Parameter;
            // Any other parameter, null included, ends the task without calling the callback,
            // unlike the tasks that report done.
            if (parameter is SensorInformation sensorInformation)
            {
                var jobName = _localization.GetString("Sync_UpdatePasskey");
                // Sends the device ID, the sensor type from SensorTypeKey as an int, and the
                // authentication pass key.
                await InvokeApiAsync(jobName, SensorApi.RestoreSensorPassKey(sensorInformation.DeviceID, (int)sensorInformation.SensorTypeKey.SensorType,
                    sensorInformation.AuthenticationPassKey));
            }
        }
    }
}
