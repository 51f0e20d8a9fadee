using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig;
using CoMoTagConfig = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models.CoMoTagConfig;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Generic.Jobs
{
    public class WriteConfigCoMoGenericJob : SdkJobCoMoGenericBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperCoMo _sensorConfigMapper;
        /// <summary>
        /// Assigned at the start of ExecuteJobAsync; OnEnd reads its SensorConfig.
        /// </summary>
        private Parameter _parameter;

        public WriteConfigCoMoGenericJob(ILocalization localization,
            IPopupManager popup,
            SensorConfigMapperCoMo sensorConfigMapper)
            : base(localization, popup)
        {
            _sensorConfigMapper = sensorConfigMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;

            bool result = false;
            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }
            // If authentication or the write fails, the method returns without calling EndAsync.
            if (await AuthenticateAsync())
            {
                CoMoTagConfig sensorConfig = _sensorConfigMapper.Map(parameter?.SensorConfig);
              
                result = await WriteConfigAsync(sensorConfig);
                if (result)
                {
                    await EndAsync(true);
                }
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            // Replaces the base handling and only forwards the status text to the callback.
            Callback?.OnStatusChanged(status);
        }
 
        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Does not call base.OnEnd; it reports the configuration that was requested, whatever
            // the outcome.
            Callback?.OnEnd(isSuccessful, message, _parameter.SensorConfig);
        }

        /// <summary>
        /// Reports support for every sensor type and firmware version.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
