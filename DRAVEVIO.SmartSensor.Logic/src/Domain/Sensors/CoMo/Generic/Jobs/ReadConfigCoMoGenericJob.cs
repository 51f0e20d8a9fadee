/*
 * Reads a CoMo sensor's stored configuration, maps it to the app's model and hands it to the job
 * callback. ExecuteJobAsync connects, authenticates and reads the configuration through the base
 * class, then keeps the mapped value in _result. OnEnd passes _result to the callback along with
 * the outcome and message the base reports.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Generic.Jobs
{
    public class ReadConfigCoMoGenericJob : SdkJobCoMoGenericBase<Contracts.Jobs.ReadConfig.Parameter, Contracts.Jobs.ReadConfig.ICallback>, Contracts.Jobs.ReadConfig.ISdkJob
    {
        private readonly SensorConfigMapperCoMo _sensorConfigMapper;
        /// <summary>
        /// Recreated at the start of each run, so a second run on the same instance does not carry
        /// over the first run's configuration.
        /// </summary>
        private Result _result;

        public ReadConfigCoMoGenericJob(
            ILocalization localization,
            IPopupManager popup,
            SensorConfigMapperCoMo sensorConfigMapper)
            : base(localization, popup)
        {
            _sensorConfigMapper = sensorConfigMapper;
        }

        protected override async Task ExecuteJobAsync(Contracts.Jobs.ReadConfig.Parameter parameter, Contracts.Jobs.ReadConfig.ICallback callback = null)
        {
            _result = new Result();

            // The && chain stops at the first step that returns false, so authentication is only
            // attempted after BeginAsync succeeded.
            if (await BeginAsync(parameter.SensorInfo.DeviceID)
                && await AuthenticateAsync())
            {
#pragma warning disable CS0618
                // The obsolete-member warning (CS0618) is silenced only around this block.
                CoMoTagConfig sensorConfig = await ReadConfigAsync();

                if (sensorConfig != null)
                {
                    // SensorConfig is filled before EndAsync so that OnEnd, which sends _result,
                    // includes it; success is reported only when a configuration came back.
                    _result.SensorConfig = _sensorConfigMapper.Map(sensorConfig);
                    await EndAsync(isSuccessful: true);
                }
#pragma warning restore CS0618
            }
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, message, _result);
        }

        /// <summary>
        /// Every sensor type key and firmware version is accepted.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
