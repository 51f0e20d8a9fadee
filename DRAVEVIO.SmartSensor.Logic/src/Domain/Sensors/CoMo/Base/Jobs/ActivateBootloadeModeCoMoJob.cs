/*
 * Activates bootloader mode on a CoMo sensor. It opens the device, sends the activation request
 * and closes with success only if activation returns true. The callback is kept in a field so
 * OnEnd can report the outcome to it.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ActivateBootloaderMode;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ActivateBootloadeModeCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public ActivateBootloadeModeCoMoJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Stored before BeginAsync so that it is already in place for any OnEnd call that
            // follows.
            _callback = callback;

            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (await ActivateBootloaderModeAsync())
            {
                await EndAsync(true);
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            base.OnEnd(device, isSuccessful, message);
            // The base end handling runs first; the callback is told afterwards.
            _callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
