/*
 * Builds the list of feature values for a CoMo generic sensor by reading its configuration and
 * appending fixed entries. ExecuteJobAsync connects, authenticates and reads the configuration.
 * The mapper turns that configuration into feature values, and GetDefaultValues adds a
 * commissioning entry plus, on reset, an operating-mode entry. OnEnd wraps the list in a
 * SensorFeatureRequest for the callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using Contracts = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Generic.Jobs
{
    public class ReadSensorValuesCoMoGenericJob : SdkJobCoMoGenericBase<Contracts.Jobs.ReadSensorValues.Parameter, Contracts.Jobs.ReadSensorValues.ICallback>, Contracts.Jobs.ReadSensorValues.ISdkJob
    {
        private readonly SensorConfigMapperCoMo _configMapper;
        /// <summary>
        /// Assigned only once a configuration has been read; a job that ends before that sends
        /// Features as null.
        /// </summary>
        private List<SensorFeatureValueRequest> _features;

        public ReadSensorValuesCoMoGenericJob(
            ILocalization localization,
            IPopupManager popup,
            SensorConfigMapperCoMo configMapper)
            : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Contracts.Jobs.ReadSensorValues.Parameter parameter, Contracts.Jobs.ReadSensorValues.ICallback callback = null)
        {
            if (await BeginAsync(Parameter.SensorInfo.DeviceID)
                && await AuthenticateAsync())
            {
#pragma warning disable CS0618
                CoMoTagConfig sensorConfig = await ReadConfigAsync();

                if (sensorConfig != null)
                {
                    // The mapped list is extended in place, so the default entries come after all
                    // configured features.
                    _features = _configMapper.Map(sensorConfig);
                    _features.AddRange(GetDefaultValues());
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
            // A new Result is built on every end, whether the job succeeded or not.
            Callback?.OnJobEnd(isSuccessful, message, new Contracts.Jobs.ReadSensorValues.Result { SensorFeatures = new SensorFeatureRequest { Features = _features } });
        }

        /// <summary>
        /// Example: with IsSensorReset true the list holds OperatingMode and then
        /// SetCommissioningSettings; with false it holds only SetCommissioningSettings. Each entry
        /// is stamped with the UTC time at which it was built.
        /// </summary>
        private List<SensorFeatureValueRequest> GetDefaultValues()
        {
            List<SensorFeatureValueRequest> features = new List<SensorFeatureValueRequest>();

            if (Parameter.IsSensorReset)
            {
                features.Add(new SensorFeatureValueRequest
                {
                    FeatureKey = "OperatingMode",
                    FeatureValue = ((int)CoMoOperatingMode.Normal).ToString(),
                    TimeStamp = DateTime.UtcNow
                });
            }

            features.Add(new SensorFeatureValueRequest
            {
                FeatureKey = "SetCommissioningSettings",
                FeatureValue = "0",
                TimeStamp = DateTime.UtcNow
            });

            return features;
        }
    }
}
