/*
 * Writes a sensor configuration to a CoMo pump sensor. ExecuteJobAsync stores the parameter, opens
 * a session and authenticates. It then maps the configuration into the SDK's extended CoMo form
 * and writes it, ending the session as successful only when the write returns true. Status changes
 * go straight to the callback. OnEnd echoes the requested configuration from the stored parameter,
 * so ExecuteJobAsync must run before OnEnd.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;
using System.Threading.Tasks;
using WriteConfigParameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.Parameter;
using IWriteConfigCallback = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ICallback;
using IWriteConfigJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class WriteConfigCoMoPumpJob
        : SdkJobCoMoPumpBase<WriteConfigParameter, IWriteConfigCallback>
        , IWriteConfigJob
    {
        private readonly SensorConfigMapperCoMoExtended _sensorConfigMapper;
        /// <summary>
        /// Kept so OnEnd can report the requested configuration back to the callback.
        /// </summary>
        private WriteConfigParameter _parameter;

        public WriteConfigCoMoPumpJob(ILocalization localization, IPopupManager popup, SensorConfigMapperCoMoExtended sensorConfigMapper)
            : base(localization, popup)
        {
            _sensorConfigMapper = sensorConfigMapper;
        }

        protected override async Task ExecuteJobAsync(WriteConfigParameter parameter, IWriteConfigCallback? callback = null)
        {
            _parameter = parameter;
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var sensorConfig = _sensorConfigMapper.Map(parameter?.SensorConfig!);
                    // A false result skips EndAsync(true); this method makes no other end call.
                    var result = await WriteConfigAsync(sensorConfig);
                    if (result)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnStatusChanged(Device? device, string? status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device? device, bool isSuccessful, string? message)
        {
            // The reported configuration is the one that was sent, not one read back from the
            // sensor.
            Callback?.OnEnd(isSuccessful, message, _parameter.SensorConfig);
        }

        /// <summary>
        /// Reports support for every sensor type key and firmware version without any check.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
