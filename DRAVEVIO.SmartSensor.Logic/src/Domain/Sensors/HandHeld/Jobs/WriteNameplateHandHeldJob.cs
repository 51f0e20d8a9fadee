/*
 * Writes a nameplate to a handheld sensor. It maps the app-side nameplate to the SDK model, writes
 * it, sets the sensor clock to UTC, and ends successfully. If any step reports failure, the method
 * returns early without calling EndAsync(true).
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Jobs
{
    public class WriteNameplateHandHeldJob : SdkJobHandHeldBase<Parameter, ICallback>, ISdkJob
    {
        private readonly NameplateMapperHandHeld _nameplateMapper;

        public WriteNameplateHandHeldJob(
            ILocalization localization,
            IPopupManager popup,
            NameplateMapperHandHeld nameplateMapper)
            : base(localization, popup)
        {
            _nameplateMapper = nameplateMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
                return;

            var sensorNameplate = _nameplateMapper.Map(parameter.Nameplate);

            // The clock is written only after the nameplate write has succeeded.
            if (!await WriteNameplateAsync(sensorNameplate))
                return;

            if (!await WriteTimeAsync())
                return;

            await EndAsync(true);
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // Passes null as the result because this job produces no data, only success or
            // failure.
            Callback?.OnJobEnd(isSuccessful, message, null);
        }
    }
}
