/*
 * Runs the read-config SDK job, passes each status text on as command progress, and turns the
 * job's end into a Result or a failure message. IsSupportedAsync checks both the sensor type and
 * the job's own support for the firmware version.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Reads the sensor's configuration (measurement interval, accelerometer range, ...).
    /// </summary>
    public class ReadSensorConfigUseCase : SdkBaseUseCase<IJob, ReadSensorConfigUseCase.Parameter, ReadSensorConfigUseCase.ICallback>, Sensors.Contracts.Jobs.ReadConfig.ICallback
    {
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            // IsSupported runs first, and && means the keyed job is resolved and asked about the
            // type and firmware version only when the type passes.
            return IsSupported(sensorTypeKey)
                && await DependencyManager.ResolveKeyed<IJob>(sensorTypeKey).IsSupportedAsync(sensorTypeKey, firmwareVersion);
        }

        protected override Task ExecuteUseCaseAsync() => ExecuteSdkJobAsync();

        protected override void OnFail(string error)
        {
            Callback?.OnReadConfigFail(error);
        }

        /// <summary>
        /// The job's status text is passed straight on as command progress.
        /// </summary>
        void Sensors.Contracts.Jobs.ReadConfig.ICallback.OnStatusChanged(string status)
        {
            Callback?.OnCommandProgress(status);
        }

        void Sensors.Contracts.Jobs.ReadConfig.ICallback.OnEnd(bool isSuccessful, string message, Result result)
        {
            // A failed end goes through OnFail, the single path to the fail callback.
            if (isSuccessful)
                Callback?.OnReadConfigSuccess(result);
            else
                OnFail(message);
        }

        public class Parameter : Sensors.Contracts.Jobs.ReadConfig.Parameter
        {
        }

        public interface ICallback
        {
            void OnReadConfigSuccess(Result result);
            void OnReadConfigFail(string message);
            void OnCommandProgress(string status);
        }
    }
}
