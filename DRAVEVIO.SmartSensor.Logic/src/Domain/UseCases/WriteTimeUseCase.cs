/*
 * Runs the write-time SDK job and turns its result into the two calls of its own ICallback.
 * ExecuteUseCaseAsync only starts the job. The class itself implements the job's callback
 * interface, so the outcome arrives later at OnJobEnd.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Sets the sensor's clock to the phone's time.
    /// </summary>
    public class WriteTimeUseCase : SdkBaseUseCase<IJob, WriteTimeUseCase.Parameter, WriteTimeUseCase.ICallback>, Sensors.Contracts.Jobs.WriteTime.ICallback
    {
        protected override Task ExecuteUseCaseAsync() => ExecuteSdkJobAsync();

        protected override void OnFail(string error)
        {
            Callback?.OnWriteTimeFail();
        }

        void Sensors.Contracts.Jobs.WriteTime.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            // A failed job goes through the overridden OnFail, so every failure ends in
            // OnWriteTimeFail, and the message is not passed on.
            if (isSuccessful)
                Callback?.OnWriteTimeSuccess();
            else
                OnFail(message);
        }

        public class Parameter : Sensors.Contracts.Jobs.WriteTime.Parameter
        {
        }

        public interface ICallback
        {
            void OnWriteTimeSuccess();
            void OnWriteTimeFail();
        }
    }
}
