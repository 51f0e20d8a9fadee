/*
 * Runs the device setup SDK job and relays its outcome to the caller's callback; the class itself
 * receives the job's OnEnd.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetupDevice;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class SetupDeviceUseCase: SdkBaseUseCase<ISdkJob, SetupDeviceUseCase.Parameter, SetupDeviceUseCase.ICallback>, ICallback
    {
        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            // Failures raised outside the job's end always report isCommissioned as false.
            Callback?.OnSetupDeviceFailed(error, false);
        }

        void Sensors.Contracts.Jobs.SetupDevice.ICallback.OnEnd(bool isSuccessful, bool isCommissioned, string message)
        {
            // On failure the job's isCommissioned flag is passed through, so the caller can tell
            // whether commissioning happened before setup failed.
            if (isSuccessful)
                Callback?.OnSetupDeviceSuccess();
            else
                Callback?.OnSetupDeviceFailed(message, isCommissioned);
        }

        public class Parameter : Sensors.Contracts.Jobs.SetupDevice.Parameter
        {
        }

        public interface ICallback
        {
            void OnSetupDeviceSuccess();
            void OnSetupDeviceFailed(string message, bool isCommissioned);
        }
    }
}
