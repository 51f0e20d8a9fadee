/*
 * Writes a sensor configuration to a CoMo OG sensor. ExecuteJobAsync stores the parameter, opens
 * and authenticates the session, maps the app-side config to the SDK extended tag config and sends
 * it. Only a successful write leads to EndAsync, and OnEnd then returns the requested config to
 * the callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public class WriteConfigCoMoOGJob
        : SdkJobCoMoOGBase<Parameter, ICallback>,
            ISdkJob
    {
        private readonly SensorConfigMapperCoMoExtended _sensorConfigMapper;

        /// <summary>
        /// Kept because OnEnd receives no parameter argument, yet it must give the callback the
        /// SensorConfig from this run's input.
        /// </summary>
        private Parameter _parameter;

        public WriteConfigCoMoOGJob(
            ILocalization localization,
            IPopupManager popup,
            SensorConfigMapperCoMoExtended sensorConfigMapper
        )
            : base(localization, popup)
        {
            _sensorConfigMapper = sensorConfigMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;

            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
                return;
            if (!await AuthenticateAsync())
                return;

            var sensorConfig = _sensorConfigMapper.Map(parameter?.SensorConfig);

            var result = await WriteConfigAsync(sensorConfig);
            // A false result returns without calling EndAsync here.
            if (result)
            {
                await EndAsync(true);
            }
        }

        protected override void OnStatusChanged(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, string status) =>
            Callback?.OnStatusChanged(status);

        /// <summary>
        /// The config reported is the one from the job's input, not a value read back from the
        /// sensor.
        /// </summary>
        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message) =>
            Callback?.OnEnd(isSuccessful, message, _parameter.SensorConfig);

        /// <summary>
        /// Every sensor type and firmware version is reported as supported.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion) =>
            Task.FromResult(true);
    }
}
