/*
 * Sets a sensor's synchronization through an SDK job after confirming that the sensor type and
 * firmware support it. The class is its own job callback: OnJobEnd turns the job's outcome into
 * success with the synchronization feature, or failure with the job's message. Unsupported sensors
 * fail with a localized message, and no job runs.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetSynchronization;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class SetSynchronizationUseCase: SdkBaseUseCase<ISdkJob, SetSynchronizationUseCase.Parameter, SetSynchronizationUseCase.ICallback>, ICallback
    {
        protected override async Task ExecuteUseCaseAsync()
        {
            var isSupported = await IsSupportedAsync(Parameters.SensorInfo.SensorTypeKey, Parameters.SensorInfo.FirmwareVersion);

            if (isSupported)
            {
                await ExecuteSdkJobAsync();
            }
            else
            {
                OnFail(Localization.GetString("Error_SyncSpeedNotSupported"));
            }
        }

        protected override void OnFail(string error)
        {
            Callback?.OnSetSynchronizationFail(error);
        }

        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            // The job is resolved by sensor type key. Its own firmware check is consulted only
            // after the base-class type check passes, so both must agree.
            var job = DependencyManager.ResolveKeyed<ISdkJob>(sensorTypeKey);
            var isSupported = IsSupported(sensorTypeKey);
            if ( isSupported )
            {
                isSupported = await job.IsSupportedAsync(sensorTypeKey, firmwareVersion);
            }

            return isSupported;
        }

        void Sensors.Contracts.Jobs.SetSynchronization.ICallback.OnJobEnd(bool isSuccessful, string message, Result result)
        {
            // A null result yields a null synchronization feature on success rather than a
            // failure.
            if (isSuccessful)
                Callback.OnSetSynchronizationSuccess(result?.SynchronizationFeature);
            else
                Callback.OnSetSynchronizationFail(message);
        }

        public class Parameter : Sensors.Contracts.Jobs.SetSynchronization.Parameter
        {
        }

        public interface ICallback
        {
            void OnSetSynchronizationSuccess(Common.DataModels.Requests.SensorFeatureRequest synchronizationFeature);
            void OnSetSynchronizationFail(string message);
        }
    }
}
