/*
 * Runs the SDK job that asks whether a sensor is in bootloader mode and passes the answer on. The
 * bootloader flag is forwarded only on success. On failure, only the error text is forwarded,
 * whether it comes from the job or from the base class.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.CheckBootloaderMode;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class CheckBootloaderModeUseCase : SdkBaseUseCase<ISdkJob, CheckBootloaderModeUseCase.Parameter, CheckBootloaderModeUseCase.ICallback>, Sensors.Contracts.Jobs.CheckBootloaderMode.ICallback
    {
        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnCheckBootloaderModeFail(error);
        }
        
        /// <summary>
        /// When isSuccessful is false, isBootloaderMode is dropped, so callers never see a flag
        /// that belongs to a failed check.
        /// </summary>
        void Sensors.Contracts.Jobs.CheckBootloaderMode.ICallback.OnJobEnd(bool isSuccessful, bool isBootloaderMode, string errorMessage)
        {
            if (isSuccessful)
            {
                Callback?.OnCheckBootloaderModeSuccess(isBootloaderMode);
            }
            else
            {
                Callback?.OnCheckBootloaderModeFail(errorMessage);
            }
        }
        
        public class Parameter : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.CheckBootloaderMode.Parameter
        {
        }
        
        public interface ICallback
        {
            void OnCheckBootloaderModeSuccess(bool isBootloaderMode);
            void OnCheckBootloaderModeFail(string message);
        }
    }
}
