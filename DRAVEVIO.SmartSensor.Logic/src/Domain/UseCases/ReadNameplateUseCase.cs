/*
 * Runs the read-nameplate SDK job, passes each status text on as command progress, and turns the
 * job's end into either a finish with a Result or a fail callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Reads the nameplate stored on the sensor. A sensor without a nameplate finishes with an
    /// empty one, so the caller can fill it in.
    /// </summary>
    public class ReadNameplateUseCase : SdkBaseUseCase<IJob, ReadNameplateUseCase.Parameter, ReadNameplateUseCase.ICallback>, Sensors.Contracts.Jobs.ReadNameplate.ICallback
    {
        protected override Task ExecuteUseCaseAsync() => ExecuteSdkJobAsync();

        protected override void OnFail(string error)
        {
            // The job's message is dropped; the caller learns only that the read failed.
            Callback?.OnReadNameplateFail();
        }

        void Sensors.Contracts.Jobs.ReadNameplate.ICallback.OnStatusChanged(string status)
        {
            // Status text from the job is passed straight on as command progress.
            Callback?.OnCommandProgress(status);
        }

        void Sensors.Contracts.Jobs.ReadNameplate.ICallback.OnEnd(bool isSuccessful, bool noNameplateSet, string message, Result result)
        {
            // A job end with noNameplateSet counts as a finish even when isSuccessful is false. A
            // null result becomes a new Result that carries only the firmware version from the
            // parameters. For example, a sensor with no nameplate and FirmwareVersion set yields
            // an otherwise empty Result with that version.
            if (isSuccessful || noNameplateSet)
                Callback?.OnReadNameplateFinish(result ?? new Result { FirmwareVersion = Parameters.FirmwareVersion });
            else
                OnFail(message);
        }

        public class Parameter : Sensors.Contracts.Jobs.ReadNameplate.Parameter
        {
        }

        public interface ICallback
        {
            void OnReadNameplateFinish(Result result);
            void OnReadNameplateFail();
            void OnCommandProgress(string status);
        }
    }
}
