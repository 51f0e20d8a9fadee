/*
 * Writes a password to the sensor through an SDK job and reports success or failure to the caller.
 * An authentication error during the job records a localized message and cancels the job. If the
 * job then ends unsuccessfully, that message takes precedence over the job's own.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WritePassword;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class WritePasswordUseCase : SdkBaseUseCase<ISdkJob, WritePasswordUseCase.Parameter, WritePasswordUseCase.ICallback>, ICallback
    {
        private string _errorMessage;

        protected override async Task ExecuteUseCaseAsync()
        {
            // Cleared on each run so an auth error from an earlier run is not reported again.
            _errorMessage = null;
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnWritePasswordFail(error);
        }

        void Sensors.Contracts.Jobs.WritePassword.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
                Callback?.OnWritePasswordSuccess();
            else
                Callback?.OnWritePasswordFail(_errorMessage ?? message);
        }

        protected override async void OnAuthError()
        {
            _errorMessage = Localization.GetString("Error_ChangePasswordAuthFail");
            await SdkJob.CancelAsync();
        }

        public class Parameter : Sensors.Contracts.Jobs.WritePassword.Parameter
        {
        }

        public interface ICallback
        {
            void OnWritePasswordSuccess();
            void OnWritePasswordFail(string message);
        }
    }
}
