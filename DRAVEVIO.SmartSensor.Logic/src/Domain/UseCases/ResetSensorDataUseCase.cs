/*
 * Runs the reset SDK job and reports the outcome: a success callback with no data, or the job's
 * message through OnFail. IsSupportedAsync checks whether the sensor type and the job accept the
 * requested reset type and firmware version.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Resets the sensor's data: a factory reset by default, or only its trend data.
    /// </summary>
    public class ResetSensorDataUseCase : SdkBaseUseCase<IJob, ResetSensorDataUseCase.Parameter, ResetSensorDataUseCase.ICallback>, Sensors.Contracts.Jobs.ResetSensorData.ICallback
    {
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, ResetType resetType, string firmwareVersion = null)
        {
            // The job for the sensor type key is resolved only after IsSupported passes. It
            // receives the reset type and the firmware version, which is null when the caller
            // omits it.
            return IsSupported(sensorTypeKey)
                && await DependencyManager.ResolveKeyed<IJob>(sensorTypeKey).IsSupportedAsync(sensorTypeKey, resetType, firmwareVersion);
        }

        protected override Task ExecuteUseCaseAsync() => ExecuteSdkJobAsync();

        protected override void OnFail(string error)
        {
            Callback?.OnResetSensorFail(error);
        }

        /// <summary>
        /// There is no result to pass on; success only calls OnResetSensorSuccess.
        /// </summary>
        void Sensors.Contracts.Jobs.ResetSensorData.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
                Callback?.OnResetSensorSuccess();
            else
                OnFail(message);
        }

        public class Parameter : Sensors.Contracts.Jobs.ResetSensorData.Parameter
        {
        }

        public interface ICallback
        {
            void OnResetSensorSuccess();
            void OnResetSensorFail(string message);
        }
    }
}
