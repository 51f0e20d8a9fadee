/*
 * Opens a session with the device named in the parameter's sensor info, authenticates, reads the
 * extended tag configuration and maps it into the result. Each step returns at its first failure,
 * so EndAsync(true) is reached only when all three succeed. The callback gets the success flag,
 * the message and _result from OnEnd, and sees status text through OnStatusChanged.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class ReadConfigCoMoPumpJob : SdkJobCoMoPumpBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperCoMoExtended _sensorConfigMapper;
        private Result _result;

        public ReadConfigCoMoPumpJob(ILocalization localization, IPopupManager popup, 
            SensorConfigMapperCoMoExtended sensorConfigMapper) : base(localization, popup)
        {
            _sensorConfigMapper = sensorConfigMapper;
        }

        #region ISdkJob implementation

        /// <summary>
        /// Reports support for every sensor type and firmware version without checking either
        /// argument.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Recreated on each run, so a run that stops early reports a Result without
            // SensorConfig rather than data from an earlier run.
            _result = new Result();
            var isSessionStarted = await BeginAsync(parameter.SensorInfo.DeviceID);
            if (!isSessionStarted) return;

            var authSuccessful = await AuthenticateAsync();
            if (!authSuccessful) return;

            CoMoExtendedTagConfig sensorConfig = await ReadConfigAsync();
            if (sensorConfig == null) return;

            // Mapped before EndAsync because OnEnd reads _result when it builds the callback's
            // result.
            _result.SensorConfig = _sensorConfigMapper.Map(sensorConfig);
            await EndAsync(true, dispatchEndEvent: DispatchEndEvent.Default);
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, message, _result);
        }

        #endregion
    }
}
