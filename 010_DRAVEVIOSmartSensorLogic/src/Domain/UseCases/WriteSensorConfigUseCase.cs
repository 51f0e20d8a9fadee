using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Writes a configuration to the sensor and reports what was written as a sensor feature
    /// request for the cloud.
    /// </summary>
    public class WriteSensorConfigUseCase : SdkBaseUseCase<IJob, WriteSensorConfigUseCase.Parameter, WriteSensorConfigUseCase.ICallback>, Sensors.Contracts.Jobs.WriteConfig.ICallback
    {
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return IsSupported(sensorTypeKey)
                && await DependencyManager.ResolveKeyed<IJob>(sensorTypeKey).IsSupportedAsync(sensorTypeKey, firmwareVersion);
        }

        protected override Task ExecuteUseCaseAsync() => ExecuteSdkJobAsync();

        protected override void OnFail(string error)
        {
            Callback?.OnWriteConfigFail(error);
        }

        void Sensors.Contracts.Jobs.WriteConfig.ICallback.OnStatusChanged(string status)
        {
            Callback?.OnCommandProgress(status);
        }

        void Sensors.Contracts.Jobs.WriteConfig.ICallback.OnEnd(bool isSuccessful, string message, SensorConfigData sensorConfig)
        {
            if (!isSuccessful)
            {
                OnFail(message);
                return;
            }

            var sensorInfo = Parameters.SensorInfo;
            Callback?.OnWriteConfigSuccess(new SensorFeatureRequest
            {
                UniqueId = Parameters.Asset?.UniqueID,
                SensorIdentifier = sensorInfo.DeviceID,
                SensorTypeId = (int)sensorInfo.SensorTypeKey.SensorType,
                Features = (sensorConfig ?? Parameters.SensorConfig)?.ToList()
            });
        }

        public class Parameter : Sensors.Contracts.Jobs.WriteConfig.Parameter
        {
        }

        public interface ICallback
        {
            void OnWriteConfigSuccess(SensorFeatureRequest configFeature);
            void OnWriteConfigFail(string message);
            void OnCommandProgress(string status);
        }
    }
}
