/*
 * Asks one SALT device whether it is in bootloader mode. After BeginAsync opens the device,
 * CheckBootloaderModeAsync returns a nullable answer; that answer is cached and reported in OnEnd
 * together with success and message. EndAsync(true) is called only when a non-null answer arrives,
 * and no authentication step is made.
 */
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using CheckBootloaderModeJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.CheckBootloaderMode;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    public class CheckBootloaderSaltJob : SdkJobSaltBase<CheckBootloaderModeJob.Parameter, CheckBootloaderModeJob.ICallback>, CheckBootloaderModeJob.ISdkJob
    {
        /// <summary>
        /// Last answer from the device. It keeps its default false if the check has never produced
        /// a value, so OnEnd then reports false.
        /// </summary>
        private bool _bootloaderStatus;

        public CheckBootloaderSaltJob(ILocalization localization, IPopupManager popupManager) : base(localization, popupManager)
        { }

        protected override async Task ExecuteJobAsync(CheckBootloaderModeJob.Parameter parameter, CheckBootloaderModeJob.ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                var checkBootloaderModeResult = await CheckBootloaderModeAsync();
                // A null result means the check gave no answer, so the job is not ended
                // successfully here.
                if (checkBootloaderModeResult != null)
                {
                    // The cast is safe at this point because null was excluded on the line above.
                    _bootloaderStatus = (bool)checkBootloaderModeResult;
                    await EndAsync(true);
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // Passes the cached status between the success flag and the message. base.OnEnd is not
            // invoked here.
            Callback?.OnJobEnd(isSuccessful, _bootloaderStatus, message);
        }
    }
}
