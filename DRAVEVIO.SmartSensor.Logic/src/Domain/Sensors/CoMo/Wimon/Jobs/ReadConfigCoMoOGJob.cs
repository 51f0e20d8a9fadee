/*
 * Reads a sensor's configuration through the CoMo OG job flow. ExecuteJobAsync opens the device
 * session, authenticates, reads the raw config, maps it with the injected mapper into a fresh
 * result, and ends successfully. Each step is a gate: a false or null result stops the run there,
 * and this method then never reaches EndAsync(true). Status and end events from the base class go
 * to the base Callback property, and the end event carries whatever _result holds at that moment.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using System.Threading.Tasks;
using ReadConfig = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public class ReadConfigCoMoOGJob :
        SdkJobCoMoOGBase<ReadConfig.Parameter, ReadConfig.ICallback>,
        ReadConfig.ISdkJob
    {
        private readonly SensorConfigMapperCoMoExtended _sensorConfigMapper;
        /// <summary>
        /// Replaced at the start of every run, so an end event reports only this run's data; on an
        /// early exit SensorConfig stays unset.
        /// </summary>
        private ReadConfig.Result _result;

        public ReadConfigCoMoOGJob(
            ILocalization localization,
            IPopupManager popup,
            SensorConfigMapperCoMoExtended sensorConfigMapper)
            : base(localization, popup)
        {
            _sensorConfigMapper = sensorConfigMapper;
        }

        protected override async Task ExecuteJobAsync(ReadConfig.Parameter parameter, ReadConfig.ICallback callback = null)
        {
            _result = new ReadConfig.Result();

            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            // A null return is this step's only failure signal, and mapping happens only after a
            // non-null read.
            var sensorConfig = await ReadConfigAsync();

            if (sensorConfig == null)
            {
                return;
            }

            _result.SensorConfig = _sensorConfigMapper.Map(sensorConfig);

            await EndAsync(true);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, message, _result);
        }

        /// <summary>
        /// Reports support for every sensor type and firmware version without looking at either
        /// argument.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
