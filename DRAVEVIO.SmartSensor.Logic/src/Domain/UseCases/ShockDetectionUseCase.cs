/*
 * Runs the shock-detection SDK job after checking that the sensor's type and firmware version
 * support the ShockDetection feature, then forwards the job's Result to the caller's single
 * callback. Any failure, including an unsupported sensor, reaches the caller as a Result with
 * status NotSupported.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ShockDetection;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ShockDetection.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ShockDetectionUseCase : SdkBaseUseCase<IJob, ShockDetectionUseCase.Parameter, ShockDetectionUseCase.ICallback>, Sensors.Contracts.Jobs.ShockDetection.ICallback
    {
        protected override async Task ExecuteUseCaseAsync()
        {
            if (await IsShockDetectionSupportedAsync())
            {
                await ExecuteSdkJobAsync();
            }
            else
            {
                OnFail(string.Empty);
            }
        }
        /// <summary>
        /// The error text is not passed on; the caller sees only the status.
        /// </summary>
        protected override void OnFail(string error)
        {
            var result = new Result { Status = ResultStatus.NotSupported };
            DispatchResult(result);
        }

        /// <summary>
        /// The result is forwarded whatever isSuccessful is, and message is not used.
        /// </summary>
        void Sensors.Contracts.Jobs.ShockDetection.ICallback.OnJobEnd(bool isSuccessful, string message, Result result)
        {
            DispatchResult(result);
        }

        private void DispatchResult(Result result)
        {
            Callback?.OnShockDetectionResult(result);
        }

        private async Task<bool> IsShockDetectionSupportedAsync()
        {
            // Support is looked up by sensor type and firmware version, so SensorInfo must be set.
            return await SensorFeatureUtils.HasFeatureAsync(Parameters.SensorInfo.SensorTypeKey.SensorType, Parameters.FirmwareVersion, "ShockDetection");
        }
        
        public class Parameter : Sensors.Contracts.Jobs.ShockDetection.Parameter
        {
        }

        public interface ICallback
        {
            void OnShockDetectionResult(Result result);
        }
    }
}
