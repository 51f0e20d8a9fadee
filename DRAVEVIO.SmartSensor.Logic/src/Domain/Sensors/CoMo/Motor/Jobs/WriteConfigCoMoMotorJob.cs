/*
 * Writes a sensor configuration to a CoMo motor sensor and reports the outcome to a write-config
 * callback. ExecuteJobAsync keeps the parameter, opens a session for its device and authenticates.
 * It then maps the app-side config to the SDK form and writes it, calling EndAsync(true) only when
 * the write returns true. OnEnd hands the callback the success flag, the message and the config as
 * the caller passed it, not the mapped form.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;
using System.Threading.Tasks;
using WriteConfig = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public class WriteConfigCoMoMotorJob : SdkJobCoMoMotorBase<WriteConfig.Parameter, WriteConfig.ICallback>, WriteConfig.ISdkJob
    {
        private readonly SensorConfigMapperCoMoExtended _sensorConfigMapper;
        /// <summary>
        /// Kept so that OnEnd can return the requested config; OnEnd dereferences it, so it must be
        /// set before any end is reported.
        /// </summary>
        private WriteConfig.Parameter _parameter;

        public WriteConfigCoMoMotorJob(ILocalization localization, IPopupManager popup, SensorConfigMapperCoMoExtended sensorConfigMapper) : base(localization, popup) 
        {
            _sensorConfigMapper = sensorConfigMapper;
        }

        protected override async Task ExecuteJobAsync(WriteConfig.Parameter parameter, WriteConfig.ICallback callback = null)
        {
            _parameter = parameter;

            if(await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if(await AuthenticateAsync())
                {
                    var sensorConfig = _sensorConfigMapper.Map(parameter?.SensorConfig);
                    var result = await WriteConfigAsync(sensorConfig);
                    // A false write result skips EndAsync(true) here.
                    if (result) await EndAsync(true);
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, message, _parameter.SensorConfig);
        }

        /// <summary>
        /// Reports support for every sensor type key and firmware version without checking either.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
