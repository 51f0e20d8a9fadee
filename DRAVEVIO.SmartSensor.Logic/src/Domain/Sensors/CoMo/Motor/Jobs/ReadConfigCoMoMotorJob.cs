/*
 * Reads the extended tag configuration from a CoMo motor sensor and hands it to the caller in
 * mapped form. ExecuteJobAsync connects through BeginAsync, authenticates and reads the
 * configuration. Only when the read returns a value does it map that value into _result and call
 * EndAsync with success. A failed earlier step returns without calling EndAsync here. OnEnd passes
 * _result to the callback.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public class ReadConfigCoMoMotorJob : SdkJobCoMoMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperCoMoExtended _sensorConfigMapper;

        /// <summary>
        /// Recreated at the start of each run, so a run that stops before mapping still reports a
        /// Result, with its SensorConfig not set.
        /// </summary>
        private Result _result;

        public ReadConfigCoMoMotorJob(ILocalization localization, IPopupManager popup, SensorConfigMapperCoMoExtended sensorConfigMapper) : base(localization, popup)
        {
            _sensorConfigMapper = sensorConfigMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _result = new Result();

            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            CoMoExtendedTagConfig sensorConfig = await ReadConfigAsync();
            // A null configuration ends the run here without a success call to EndAsync.
            if (sensorConfig != null)
            {
                _result.SensorConfig = _sensorConfigMapper.Map(sensorConfig);

                await EndAsync(true, null, false);
            }
        }

        #region Delegates

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, message, _result);
        }

        #endregion

        /// <summary>
        /// Reports support for every sensor type and firmware version without checking either one.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
