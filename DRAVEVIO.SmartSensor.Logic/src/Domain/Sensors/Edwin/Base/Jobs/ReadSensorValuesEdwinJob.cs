/*
 * Produces the list of sensor feature values reported for an Edwin sensor and hands it to the job
 * callback. When the firmware supports the config feature, ExecuteJobAsync connects,
 * authenticates, reads the settings, maps them through the config mapper and appends fixed default
 * entries before ending successfully. Otherwise it never touches the device and reports only the
 * defaults. Both paths finish in OnEnd, which wraps _features in a Result, so _features must be
 * assigned before that point.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using Result = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues.Result;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Base.Jobs
{
    public class ReadSensorValuesEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        private readonly SensorConfigMapperEdwin _configMapper;

        /// <summary>
        /// Written by ExecuteJobAsync and read by OnEnd; it stays unset until one of the two
        /// success paths assigns it.
        /// </summary>
        private List<SensorFeatureValueRequest> _features;

        public ReadSensorValuesEdwinJob(ILocalization localization,
                                        IPopupManager popup,                                        
                                        SensorConfigMapperEdwin configMapper) : base(localization, popup)
        {
            _configMapper = configMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // The firmware feature check comes first, so unsupported firmware never opens a
            // connection.
            if (await IsReadSettingsSupportedAsync())
            {
                // Each step continues only on success. When BeginAsync, AuthenticateAsync or
                // ReadSettingsAsync fails, this method does not call EndAsync itself.
                if (await BeginAsync(Parameter.SensorInfo.DeviceID))
                {
                    if (await AuthenticateAsync())
                    {
                        //read sensor features
                        var sensorConfig = await ReadSettingsAsync();
                        if (sensorConfig != null)
                        {
                            _features = _configMapper.Map(sensorConfig);
                            // Defaults are appended after the mapped settings, so the list holds
                            // both the device values and the fixed entries.
                            _features.AddRange(GetDefaultValues());

                            await EndAsync(true);
                        }
                    }
                }
            }
            else
            {
                // No connection was opened on this path, so OnEnd is called directly instead of
                // EndAsync.
                _features = GetDefaultValues();
                OnEnd(Device, true, string.Empty);
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, new Result
            {
                SensorFeatures = new SensorFeatureRequest
                {
                    Features = _features
                }
            });
        }

        private List<SensorFeatureValueRequest> GetDefaultValues()
        {
            var features = new List<SensorFeatureValueRequest>();

            // The operating mode entry is added only when the parameter marks a sensor reset, and
            // it forces standard mode.
            if(Parameter.IsSensorReset)
            {
                features.Add(new SensorFeatureValueRequest { FeatureKey = "OperatingMode", FeatureValue = ((int)OperatingMode.StandardMode).ToString(), TimeStamp = DateTime.UtcNow });
            }
            // Sent with a null value; each entry takes its own UtcNow timestamp when it is
            // created.
            features.Add(new SensorFeatureValueRequest { FeatureKey = "RunningStateCalibration", FeatureValue = null, TimeStamp = DateTime.UtcNow });
            features.Add(new SensorFeatureValueRequest { FeatureKey = "SetCommissioningSettings", FeatureValue = "0", TimeStamp = DateTime.UtcNow }); //hack to read data from sensor because we are not using comissioning flag for EDWIN

            return features;
        }

        private async Task<bool> IsReadSettingsSupportedAsync()
        {
            // Support depends on the Edwin firmware version having the EnableWriteSensorConfig
            // feature.
            return await SensorFeatureUtils.HasFeatureAsync(SensorType.Edwin, Parameter.SensorInfo.FirmwareVersion, "EnableWriteSensorConfig");
        }
    }
}
