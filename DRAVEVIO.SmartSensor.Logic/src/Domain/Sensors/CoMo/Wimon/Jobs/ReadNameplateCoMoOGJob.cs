/*
 * Reads nameplate data from a CoMo OG sensor. The session start, authentication and time write
 * must each succeed, in that order, before the firmware version is resolved. Only then is a
 * nameplate result built and the job ended successfully. Early exits return without calling
 * EndAsync here, and OnEnd reports whatever _result holds at that point.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using System.Threading.Tasks;
using ReadNameplate = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public class ReadNameplateCoMoOGJob :
        SdkJobCoMoOGBase<ReadNameplate.Parameter, ReadNameplate.ICallback>,
        ReadNameplate.ISdkJob
    {
        private ReadNameplate.Result _result;

        public ReadNameplateCoMoOGJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(ReadNameplate.Parameter parameter, ReadNameplate.ICallback callback = null)
        {
            _result = new ReadNameplate.Result();

            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            if (!await WriteTimeAsync())
            {
                return;
            }

            // A caller-supplied version wins unless it is null or whitespace; for example, "  "
            // falls through to ReadFirmwareAsync. A device value made only of spaces still passes
            // the empty check below.
            _result.FirmwareVersion = !string.IsNullOrWhiteSpace(parameter.FirmwareVersion) ? parameter.FirmwareVersion : await ReadFirmwareAsync();

            if (string.IsNullOrEmpty(_result.FirmwareVersion))
            {
                return;
            }

            // Nameplate is set to a new NameplateData with no members assigned in this method.
            _result.Nameplate = new NameplateData()
            {
            };

            await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Every end event passes false as the second argument.
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }
    }
}
