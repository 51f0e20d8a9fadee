/*
 * Updates a sensor's firmware. It loads the firmware file named by the sensor's pending update
 * from the local repository, decodes its Base64 content into bytes and runs the SDK write job.
 * Progress, state changes and the job's final outcome are forwarded unchanged to the caller's
 * callback. If there is no pending update or the file content is empty, the use case ends with a
 * localized failure message before any job runs.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using System;
using System.Threading.Tasks;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteFirmwareUseCase : SdkBaseUseCase<IJob, WriteFirmwareUseCase.Parameter, WriteFirmwareUseCase.ICallback>, Sensors.Contracts.Jobs.WriteFirmware.ICallback
    {
        private readonly FirmwareFileRepository _firmwareFileRepository;

        public WriteFirmwareUseCase(FirmwareFileRepository firmwareFileRepository)
        {
            _firmwareFileRepository = firmwareFileRepository;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            // Null-safe: missing parameters, sensor info or update info all count as no update
            // available.
            if (Parameters?.SensorInfo?.FirmwareUpdate?.UpdateAvailable == true)
            {
                // Stored on Parameters before the job runs.
                Parameters.FirmwareContent = await GetFirmwareContentAsync();

                if (Parameters.FirmwareContent != null)
                {
                    // The caller sees Connecting before the job starts reporting its own states.
                    Callback?.OnFirmwareUpdateStateChanged(State.Connecting);
                    await ExecuteSdkJobAsync();
                }
                else
                {
                    Callback?.OnFirmwareUpdateFail(Localization.GetString("FirmwareUpdate_NoFile"));
                }
            }
            else
            {
                Callback?.OnFirmwareUpdateFail(Localization.GetString("FirmwareUpdate_NoAvailable"));
            }
        }

        protected override void OnFail(string error)
        {
            Callback?.OnFirmwareUpdateFail(error);
        }

        /// <summary>
        /// The firmware file is fetched and may be null when none matches; the resolved job decides
        /// support from it and from the bootloader flag.
        /// </summary>
        public async Task<bool> IsSupportedAsync(ISensorInformation sensorInfo, bool isBootloader)
        {
            if (!IsSupported(sensorInfo.SensorTypeKey)) return false;

            var job = DependencyManager.ResolveKeyed<IJob>(sensorInfo.SensorTypeKey);
            var firmwareFile = await GetFirmwareFileAsync(sensorInfo);
            
            return job.IsSupported(firmwareFile, isBootloader);
        }

        private async Task<byte[]> GetFirmwareContentAsync()
        {
            // The lookup uses the sensor's pending UpdateFirmwareID.
            var firmwareFile = await GetFirmwareFileAsync(Parameters.SensorInfo);
            string fwContent;

            // A bootloader write prefers FlashloaderContent and falls back to FirmwareContent when
            // that is empty.
            if (Parameters.IsBootLoader && !string.IsNullOrEmpty(firmwareFile?.FlashloaderContent)) fwContent = firmwareFile.FlashloaderContent;
            else fwContent = firmwareFile?.FirmwareContent;

            // Returns null for missing or empty content, which ExecuteUseCaseAsync reports as no
            // file; invalid Base64 makes Convert.FromBase64String throw a FormatException.
            return !string.IsNullOrEmpty(fwContent) ? Convert.FromBase64String(fwContent) : null;
        }

        private Task<FirmwareFileResponse> GetFirmwareFileAsync(ISensorInformation sensorInfo)
        {
            var firmwareId = sensorInfo?.FirmwareUpdate?.UpdateFirmwareID;
            // Matches the repository entry whose FirmwareId equals the pending update's
            // UpdateFirmwareID.
            return _firmwareFileRepository.FindAsync(p => p.FirmwareId == firmwareId);
        }

        /// <summary>
        /// On failure the job's message is passed straight to the caller.
        /// </summary>
        void Sensors.Contracts.Jobs.WriteFirmware.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
            {
                Callback?.OnFirmwareUpdateSuccess();
            }
            else
            {
                Callback?.OnFirmwareUpdateFail(message);
            }
        }

        void Sensors.Contracts.Jobs.WriteFirmware.ICallback.OnJobFirmwareUpdateProgress(int percentage)
        {
            Callback?.OnFirmwareUpdateProgress(percentage);
        }

        void Sensors.Contracts.Jobs.WriteFirmware.ICallback.OnJobFirmwareUpdateStateChanged(State state)
        {
            Callback?.OnFirmwareUpdateStateChanged(state);
        }

        public class Parameter : Sensors.Contracts.Jobs.WriteFirmware.Parameter
        {
        }

        public interface ICallback
        {
            void OnFirmwareUpdateProgress(int percentage);
            void OnFirmwareUpdateStateChanged(State state);
            void OnFirmwareUpdateSuccess();
            void OnFirmwareUpdateFail(string message);
        }
    }
}
