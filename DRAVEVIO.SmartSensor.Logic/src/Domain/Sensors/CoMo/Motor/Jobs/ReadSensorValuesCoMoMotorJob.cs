/*
 * Reads the configuration of a CoMo motor sensor and turns it into a list of feature values for
 * the caller. After connecting and authenticating, the mapped configuration becomes _features.
 * GetDefaultValues then appends fixed entries to that list before a successful EndAsync. Each time
 * OnEnd is called, it wraps _features in a SensorFeatureRequest inside a new Result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using SensorValues = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public class ReadSensorValuesCoMoMotorJob : SdkJobCoMoMotorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperCoMoExtended _configMapper;
        /// <summary>
        /// Set only once a configuration has been read. If a run stops earlier, OnEnd sends
        /// whatever this field holds, which is null on a fresh instance.
        /// </summary>
        private List<SensorFeatureValueRequest> _features;

        public ReadSensorValuesCoMoMotorJob(ILocalization localization, IPopupManager popup, SensorConfigMapperCoMoExtended configMapper) : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (!await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            CoMoExtendedTagConfig sensorConfig = await ReadConfigAsync();
            if (sensorConfig != null)
            {
                _features = _configMapper.Map(sensorConfig);

                // The defaults go after the mapped features, so they come last in the list sent to
                // the callback.
                _features.AddRange(GetDefaultValues());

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
            Callback?.OnJobEnd(isSuccessful, message, new SensorValues.Result
            {
                SensorFeatures = new SensorFeatureRequest
                {
                    Features = _features
                }
            });
        }

        #endregion

        /// <summary>
        /// Builds the fixed feature entries, each with value "0" and the current UTC time as its
        /// timestamp.
        /// </summary>
        private List<SensorFeatureValueRequest> GetDefaultValues()
        {
            List<SensorFeatureValueRequest> result = new List<SensorFeatureValueRequest>();

            // OperatingMode is added only when the parameter marks a sensor reset, so a reset run
            // yields two entries and any other run yields one.
            if (Parameter.IsSensorReset)
            {
                result.Add(new SensorFeatureValueRequest
                {
                    FeatureKey = "OperatingMode",
                    FeatureValue = "0",
                    TimeStamp = System.DateTime.UtcNow
                });
            }

            // SetCommissioningSettings is added on every call, whether or not the sensor was
            // reset.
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
