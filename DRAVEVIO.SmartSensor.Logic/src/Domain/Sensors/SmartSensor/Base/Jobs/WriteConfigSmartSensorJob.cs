/*
 * Writes a configuration to a SmartSensor. The job connects and authenticates, then maps the
 * parameter's SensorConfig to a SmartSensorTagConfig through the injected mapper. It writes that
 * config and ends the job on success. Status changes and the end are forwarded to the base
 * Callback, and the end carries the parameter's original, unmapped config.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class WriteConfigSmartSensorJob
        : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperSmartSensor _configMapper;

        /// <summary>
        /// Kept so OnEnd can hand back the config this run was asked to write.
        /// </summary>
        private Parameter _parameter;

        public WriteConfigSmartSensorJob(
            SmartSensorBaseCommands commands,
            ILocalization localization,
            IPopupManager popup,
            SensorConfigMapperSmartSensor configMapper)
            : base(localization, popup, commands)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;

            if (await BeginAsync(parameter.SensorInfo.DeviceID) == true)
            {
                if (await AuthenticateAsync() == true)
                {
                    // The mapper result is cast with as, so a result of another type is passed on
                    // as null.
                    var sensorConfig = _configMapper.Map(parameter?.SensorConfig) as SmartSensorTagConfig;

                    var result = await WriteConfigAsync(sensorConfig);
                    if (result)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Returns the app-level config from the parameter, not the mapped SDK config. This
            // relies on ExecuteJobAsync having set _parameter.
            Callback?.OnEnd(isSuccessful, message, _parameter.SensorConfig);
        }

        /// <summary>
        /// Every sensor type and firmware version is accepted.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }

    }
}
