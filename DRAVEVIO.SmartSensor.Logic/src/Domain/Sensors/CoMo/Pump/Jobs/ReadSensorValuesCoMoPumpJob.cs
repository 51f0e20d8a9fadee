/*
 * Opens a session, authenticates and reads the sensor configuration, then maps it into a list of
 * feature values. Fixed default entries are added to that list before the job ends. OnEnd wraps
 * the list in a SensorFeatureRequest inside a Result for OnJobEnd. The reset flag in Parameter
 * decides whether an operating mode entry is part of the defaults.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public class ReadSensorValuesCoMoPumpJob : SdkJobCoMoPumpBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperCoMoExtended _configMapper;
        /// <summary>
        /// Null until a run maps the configuration. OnEnd wraps whatever this field holds when it
        /// is called.
        /// </summary>
        private List<SensorFeatureValueRequest> _features;

        public ReadSensorValuesCoMoPumpJob(ILocalization localization, IPopupManager popup,
            SensorConfigMapperCoMoExtended configMapper) : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            var isSessionStarted = await BeginAsync(Parameter.SensorInfo.DeviceID);
            if (!isSessionStarted) return;

            var authSuccessful = await AuthenticateAsync();
            if (!authSuccessful) return;

            var sensorConfig = await ReadConfigAsync();
            if (sensorConfig ==  null) return;

            _features = _configMapper.Map(sensorConfig);
            // The defaults are appended after the mapped features, so they come last in the list.
            _features.AddRange(GetDefaultValues());
            await EndAsync(true, dispatchEndEvent: DispatchEndEvent.Default);
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message,
                new Result { SensorFeatures = new SensorFeatureRequest { Features = _features } });
        }

        /// <summary>
        /// Builds the defaults with the current UTC time as their timestamp. With IsSensorReset
        /// true it returns OperatingMode "0" and SetCommissioningSettings "0"; with IsSensorReset
        /// false it returns only SetCommissioningSettings.
        /// </summary>
        private List<SensorFeatureValueRequest> GetDefaultValues()
        {
            var result = new List<SensorFeatureValueRequest>();

            if (Parameter.IsSensorReset)
            {
                result.Add(new SensorFeatureValueRequest
                {
                    FeatureKey = "OperatingMode",
                    FeatureValue = 0.ToString(),
                    TimeStamp = System.DateTime.UtcNow
                });
            }

            // This entry is added on every call, whatever the reset flag holds.
            result.Add(new SensorFeatureValueRequest
            {
                FeatureKey = "SetCommissioningSettings",
                FeatureValue = "0",
                TimeStamp = System.DateTime.UtcNow
            });
            return result;
        }
    }
}
