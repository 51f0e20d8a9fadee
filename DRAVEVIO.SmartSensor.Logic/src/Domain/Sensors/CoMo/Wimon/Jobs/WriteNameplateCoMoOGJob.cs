/*
 * Opens and authenticates a CoMo OG session, then writes the SDK's DefaultTemperatureSchedule as
 * the MO schedule. The job ends successfully only when that write returns true. The parameter is
 * used only for its device ID; none of its other data is written.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public class WriteNameplateCoMoOGJob : SdkJobCoMoOGBase<Parameter, ICallback>, ISdkJob
    {
        public WriteNameplateCoMoOGJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup) { }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
                return;
            if (!await AuthenticateAsync())
                return;

            // A false write returns without calling EndAsync here.
            if (await WriteMOScheduleAsync(CoMoOGMOSchedule.DefaultTemperatureSchedule))
                await EndAsync(true);
        }

        /// <summary>
        /// The callback receives only success and message, with null as the result.
        /// </summary>
        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message) =>
            Callback?.OnJobEnd(isSuccessful, message, null);
    }
}
