using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    /// <summary>
    /// Flashes firmware and passes progress and state changes on to the callback.
    /// </summary>
    public class WriteFirmwareSmartSensorJob
        : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Last percentage reported; updates are sent only when the whole-number percentage
        /// changes.
        /// </summary>
        private int _lastProgress = 0;

        public WriteFirmwareSmartSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Connecting is reported before BeginAsync so the user sees a state while the link is
            // set up.
            Callback?.OnJobFirmwareUpdateStateChanged(State.Connecting);

            if (await BeginAsync(parameter.SensorInfo.DeviceID) == true)
            {
                if (await AuthenticateAsync() == true)
                {
                    Callback?.OnJobFirmwareUpdateStateChanged(State.Flushing);

                    var fw = new SmartSensorFirmware
                    {
                        FileContent = Parameter.FirmwareContent
                    };

                    // The job ends in OnFirmwareUpdateComplete, not here, once the sensor reports
                    // that the transfer is complete.
                    await UpdateFirmwareAsync(fw);
                }
            }
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

        public override void OnFirmwareProgress(int current, int total)
        {
            // Example: 512 of 2048 gives 25. With a total of zero the double division yields NaN
            // or infinity before the cast to int.
            var progress = (int)((((double)current) / (double)total) * 100d);
            if (_lastProgress != progress)
            {
                Callback?.OnJobFirmwareUpdateProgress(progress);
                _lastProgress = progress;
            }
        }

        public override void OnFirmwareVerifing()
        {
            Callback?.OnJobFirmwareUpdateStateChanged(State.Verifing);
        }

        public override void OnFirmwareUpdating()
        {
            Callback?.OnJobFirmwareUpdateStateChanged(State.Updating);
        }

        /// <summary>
        /// async void because this overrides a synchronous notification; exceptions here are not
        /// seen by any caller.
        /// </summary>
        public async override void OnFirmwareUpdateComplete()
        {
            // SmartSensor sends FwUpdateComplete PDU when the data is transferred to the MCU.
            // However the MCU is still not operational for a certain amount of time (flashes EEPROM and/or reboots).
            // It should be more appropriate to wait some time here until the MCU is actually ready (and app disconnects the sensor) and not terminate the job earlier.

            await Task.Delay(2000);

            await EndAsync(true);
        }

        public bool IsSupported(FirmwareFileResponse fwFile, bool isFlashLoader)
        {
            // Checks that the content needed for the chosen mode is present. The file object
            // itself must not be null.
            return isFlashLoader ? !string.IsNullOrEmpty(fwFile.FlashloaderContent) : !string.IsNullOrEmpty(fwFile.FirmwareContent);

        }
    }
}
