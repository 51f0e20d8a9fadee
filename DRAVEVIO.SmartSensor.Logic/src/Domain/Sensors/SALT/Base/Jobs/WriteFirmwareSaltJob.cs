/*
 * Updates a SALT device's firmware. ExecuteJobAsync connects and sends the content from Parameter;
 * the progress hook turns current/total counts into whole percentages for the callback, and the
 * completion hook ends the job successfully. OnEnd then reports the outcome, showing a restart
 * popup first when the update failed.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    public class WriteFirmwareSaltJob : SdkJobSaltBase<Parameter, ICallback>, ISdkJob
    {
        private readonly IPopupManager _popupManager;
        /// <summary>
        /// Holds the last percentage sent. It starts at 0 and is not reset between runs of the same
        /// instance.
        /// </summary>
        private int _lastProgress;

        public WriteFirmwareSaltJob(ILocalization localization, IPopupManager popupManager) : base(localization,
            popupManager)
        {
            _popupManager = popupManager;
        }

        /// <summary>
        /// Bootloader mode is always unsupported here. Otherwise any non-empty FirmwareContent is
        /// accepted, and a null fwFile throws.
        /// </summary>
        public bool IsSupported(FirmwareFileResponse fwFile, bool isBootloader)
        {
            if (isBootloader)
            {
                return false;
            }

            return !string.IsNullOrEmpty(fwFile.FirmwareContent);
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            Callback?.OnJobFirmwareUpdateStateChanged(State.Connecting);
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                Callback?.OnJobFirmwareUpdateStateChanged(State.Flushing);
                // No authentication precedes the write. Success is signalled through
                // OnFirmwareUpdateComplete rather than through the value UpdateFirmwareAsync
                // returns.
                await UpdateFirmwareAsync(new SALTFirmware() { FileContent = Parameter.FirmwareContent });
            }
        }

        protected override async void OnEnd(Device device, bool isSuccessful, string message)
        {
            if (!isSuccessful)
            {
                // On failure, the end report waits until the popup's result action runs.
                await _popupManager.ShowMessageAsync(null, Localization.GetString("FirmwareUpdate_SALT_RestartSensorAfterFailurePopup"), null, null,
                    result => { Callback?.OnJobEnd(isSuccessful, message); }, false, true);
                return;
            }

            Callback?.OnJobEnd(isSuccessful, message);
        }

        public override void OnFirmwareProgress(int current, int total)
        {
            // Truncates to a whole percentage: current 37 of total 200 gives 18.5, which is
            // reported as 18. Total must be positive.
            var progress = (int)((double)current / total * 100);

            // Reports only when the percentage changes, so a first update of 0 is never sent
            // because the field already holds 0.
            if (progress != _lastProgress)
            {
                Callback?.OnJobFirmwareUpdateProgress(progress);
                _lastProgress = progress;
            }
        }

        public override async void OnFirmwareUpdateComplete()
        {
            await EndAsync(true, null, false, DispatchEndEvent.Default);
        }
    }
}
