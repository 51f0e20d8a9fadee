/*
 * Runs the read-values SDK job when the sensor type is supported, and reports an empty success
 * otherwise. The job's status updates are not passed on. Its end becomes either a Result or a
 * failure message.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Reads the sensor's current values as sensor features.
    /// </summary>
    public class ReadSensorValuesUseCase : SdkBaseUseCase<IJob, ReadSensorValuesUseCase.Parameter, ReadSensorValuesUseCase.ICallback>, Sensors.Contracts.Jobs.ReadSensorValues.ICallback
    {
        /// <summary>
        /// A sensor without a values job has no values to read: the read succeeds with none.
        /// </summary>
        public override Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            // With a null parameter or SensorInfo, a null type key is passed to IsSupported
            // instead of throwing here.
            if (IsSupported(parameter?.SensorInfo?.SensorTypeKey))
                return base.ExecuteAsync(parameter, callback);
            // The callback runs synchronously before the completed task is returned, and
            // base.ExecuteAsync is not called.
            callback?.OnReadSensorValuesSuccess(new Result());
            return Task.CompletedTask;
        }

        protected override Task ExecuteUseCaseAsync() => ExecuteSdkJobAsync();

        protected override void OnFail(string error)
        {
            Callback?.OnReadSensorValuesFail(error);
        }

        /// <summary>
        /// Status updates are not passed on, because the caller's callback has no progress method.
        /// </summary>
        void Sensors.Contracts.Jobs.ReadSensorValues.ICallback.OnStatusChanged(string status)
        {
        }

        void Sensors.Contracts.Jobs.ReadSensorValues.ICallback.OnJobEnd(bool isSuccessful, string message, Result result)
        {
            // A successful end passes the job's result through unchanged.
            if (isSuccessful)
                Callback?.OnReadSensorValuesSuccess(result);
            else
                OnFail(message);
        }

        public class Parameter : Sensors.Contracts.Jobs.ReadSensorValues.Parameter
        {
        }

        public interface ICallback
        {
            void OnReadSensorValuesSuccess(Result result);
            void OnReadSensorValuesFail(string message);
        }
    }
}
