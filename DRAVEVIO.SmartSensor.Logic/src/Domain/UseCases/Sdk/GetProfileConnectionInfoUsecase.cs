/*
 * Runs the SDK job that reads a profile's connection info and forwards its Result on success or
 * its message on failure.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.GetProfileConnectionInfo;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class GetProfileConnectionInfoUsecase : SdkBaseUseCase<ISdkJob, GetProfileConnectionInfoUsecase.Parameter, GetProfileConnectionInfoUsecase.ICallback>, Sensors.Contracts.Jobs.GetProfileConnectionInfo.ICallback
    {
        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnGetProfileConnectionInfoFail(error);
        }

        /// <summary>
        /// On failure the result argument is ignored. On success the message is ignored.
        /// </summary>
        public void OnJobEnd(bool isSuccessful, string message, Result result)
        {
            if (isSuccessful) Callback?.OnGetProfileConnectionInfoSuccess(result); else Callback?.OnGetProfileConnectionInfoFail(message);
        }

        public class Parameter : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.GetProfileConnectionInfo.Parameter
        {

        }

        public interface ICallback
        {
            void OnGetProfileConnectionInfoSuccess(Result result);
            void OnGetProfileConnectionInfoFail(string message);
        }
    }
}
