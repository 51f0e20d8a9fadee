/*
 * Reads the firmware version from a CoMo sensor after beginning a session and authenticating. The
 * version is kept in a field so that OnEnd can pass it to the callback's OnEnd together with the
 * outcome.
 */
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ReadFirmwareVersionCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        private string _firmwareVersion;

        public ReadFirmwareVersionCoMoJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    _firmwareVersion = await ReadFirmwareAsync();
                    // A null version counts as a failed read, so EndAsync(true) is skipped.
                    if (_firmwareVersion != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // The version is passed along even when the job failed, and in that case it may be
            // null.
            Callback?.OnEnd(isSuccessful, message, _firmwareVersion);
        }
    }
}
