/*
 * Runs the SDK job that changes an asset type and maps the job's end to a success or failure
 * callback. Failures raised by the base class and failures reported by the job both reach the same
 * OnChangeAssetTypeFail method.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class ChangeAssetTypeUseCase : SdkBaseUseCase<ISdkJob, ChangeAssetTypeUseCase.Parameter, ChangeAssetTypeUseCase.ICallback>, Sensors.Contracts.Jobs.ChangeAssetType.ICallback
    {
        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnChangeAssetTypeFail(error);
        }

        /// <summary>
        /// Explicit interface implementation, so only the job can call it through its callback
        /// interface. The job's message is forwarded only on failure.
        /// </summary>
        void Sensors.Contracts.Jobs.ChangeAssetType.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
                Callback?.OnChangeAssetTypeSuccess();
            else
                Callback?.OnChangeAssetTypeFail(message);
        }

        public class Parameter : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType.Parameter
        {

        }

        public interface ICallback
        {
            void OnChangeAssetTypeSuccess();
            void OnChangeAssetTypeFail(string message);
        }
    }
}
