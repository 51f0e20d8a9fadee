/*
 * Collects a CoMo OG sensor's current values as one flat feature list. After the session opens and
 * authentication passes, the config is read and mapped to features, then the WirelessHART settings
 * are read and mapped, then default entries are appended. A failed gate or a null read returns
 * early, and only the full path calls EndAsync(true). OnEnd wraps _features in a
 * SensorFeatureRequest for the callback, and status text is forwarded unchanged.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.WirelessHart;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ReadSensorValues = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public class ReadSensorValuesCoMoOGJob :
        SdkJobCoMoOGBase<ReadSensorValues.Parameter, ReadSensorValues.ICallback>,
        ReadSensorValues.ISdkJob
    {
        private readonly SensorConfigMapperCoMoExtended _configMapper;
        private readonly WHSettingsMapperCoMoOG _whSettingsMapper;
        /// <summary>
        /// Assigned from the config mapper's output during ExecuteJobAsync and read by OnEnd when
        /// the job ends.
        /// </summary>
        private List<SensorFeatureValueRequest> _features;

        public ReadSensorValuesCoMoOGJob(
            ILocalization localization,
            IPopupManager popup,
            SensorConfigMapperCoMoExtended configMapper,
            WHSettingsMapperCoMoOG wHSettingsMapper)
            : base(localization, popup)
        {
            _configMapper = configMapper;
            _whSettingsMapper = wHSettingsMapper;
        }

        protected override async Task ExecuteJobAsync(ReadSensorValues.Parameter parameter, ReadSensorValues.ICallback callback = null)
        {
            // The device ID comes from the Parameter property, not the parameter argument;
            // GetDefaultValues reads the same property.
            if (!await BeginAsync(Parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            var sensorConfig = await ReadConfigAsync();
            if (sensorConfig == null)
            {
                return;
            }

            // The list returned by the mapper becomes _features itself, so the AddRange calls
            // below append to that list in place.
            _features = _configMapper.Map(sensorConfig);

            var whSettings = await ReadWirelessHartSettingsAsync();
            if (whSettings == null)
            {
                return;
            }
            var whSensorFeatures = _whSettingsMapper.Map(whSettings, true);
            // The final list holds config features first, then WirelessHART features, then
            // defaults.
            _features.AddRange(whSensorFeatures);
            _features.AddRange(GetDefaultValues());

            await EndAsync(true);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, new ReadSensorValues.Result
            {
                SensorFeatures = new SensorFeatureRequest
                {
                    Features = _features
                }
            });
        }

        /// <summary>
        /// Returns one or two entries. With IsSensorReset true, the list is OperatingMode "0"
        /// followed by SetCommissioningSettings "0"; otherwise it holds only
        /// SetCommissioningSettings "0". Each entry is stamped with the UTC time at which it was
        /// created.
        /// </summary>
        private List<SensorFeatureValueRequest> GetDefaultValues()
        {
            var sensorValues = new List<SensorFeatureValueRequest>();
            // Because of the explicit comparison with true, only a true value adds the
            // OperatingMode entry.
            if (Parameter.IsSensorReset == true)
            {
                sensorValues.Add(new SensorFeatureValueRequest()
                {
                    FeatureKey = "OperatingMode",
                    FeatureValue = 0.ToString(),
                    TimeStamp = DateTime.UtcNow
                });
            }

            sensorValues.Add(new SensorFeatureValueRequest()
            {
                FeatureKey = "SetCommissioningSettings",
                FeatureValue = "0",
                TimeStamp = DateTime.UtcNow
            });

            return sensorValues;
        }
    }
}
