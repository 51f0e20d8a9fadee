/*
 * Runs the battery mode SDK job and turns its end into one of two caller callbacks: the Result on
 * success, or the job's message through OnFail on failure. IsSupportedAsync lets callers check the
 * sensor type before running it.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadBatteryMode;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadBatteryMode.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Reads the battery mode of the sensor.
    /// </summary>
    public class ReadBatteryModeUseCase : SdkBaseUseCase<IJob, ReadBatteryModeUseCase.Parameter, ReadBatteryModeUseCase.ICallback>, Sensors.Contracts.Jobs.ReadBatteryMode.ICallback
    {
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            // Support depends only on the sensor type. The firmware version is accepted but not
            // checked, unlike ReadSensorConfigUseCase, which also asks the job.
            return Task.FromResult(IsSupported(sensorTypeKey));
        }

        protected override Task ExecuteUseCaseAsync() => ExecuteSdkJobAsync();

        protected override void OnFail(string error)
        {
            Callback?.OnBatteryModeReadFail(error);
        }

        /// <summary>
        /// A failed end goes through OnFail, so the fail callback has a single path.
        /// </summary>
        void Sensors.Contracts.Jobs.ReadBatteryMode.ICallback.OnEnd(bool isSuccessful, string message, Result result)
        {
            if (isSuccessful)
                Callback?.OnBatteryModeReadSuccess(result);
            else
                OnFail(message);
        }

        public class Parameter : Sensors.Contracts.Jobs.ReadBatteryMode.Parameter
        {
        }

        public interface ICallback
        {
            void OnBatteryModeReadSuccess(Result result);
            void OnBatteryModeReadFail(string message);
        }
    }
}
