/*
 * Runs the firmware-version SDK job. On success the version is written into the SensorInfo of the
 * parameters and then passed to the caller. On failure the job's message goes to the fail
 * callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Reads the firmware version from the sensor and keeps it on the sensor information.
    /// </summary>
    public class ReadFirmwareVersionUseCase : SdkBaseUseCase<IJob, ReadFirmwareVersionUseCase.Parameter, ReadFirmwareVersionUseCase.ICallback>, Sensors.Contracts.Jobs.ReadFirmwareVersion.ICallback
    {
        protected override Task ExecuteUseCaseAsync() => ExecuteSdkJobAsync();

        protected override void OnFail(string error)
        {
            Callback?.OnFirmwareVersionReadFail(error);
        }

        void Sensors.Contracts.Jobs.ReadFirmwareVersion.ICallback.OnEnd(bool isSuccessful, string message, string firmwareVersion)
        {
            // A failed read returns before SensorInfo is touched, so the previous version stays.
            if (!isSuccessful)
            {
                OnFail(message);
                return;
            }

            // Written before the callback, so a handler that reads Parameters.SensorInfo already
            // sees the new version. This requires SensorInfo to be set.
            Parameters.SensorInfo.FirmwareVersion = firmwareVersion;
            Callback?.OnFirmwareVersionReadSuccess(firmwareVersion);
        }

        public class Parameter : Sensors.Contracts.Jobs.ReadFirmwareVersion.Parameter
        {
        }

        public interface ICallback
        {
            void OnFirmwareVersionReadSuccess(string firmwareVersion);
            void OnFirmwareVersionReadFail(string message);
        }
    }
}
