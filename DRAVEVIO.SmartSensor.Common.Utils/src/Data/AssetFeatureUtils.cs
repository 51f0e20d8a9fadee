using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.SmartSensor.Common.Utils.Data
{
    /// <summary>
    /// Reads the sensor feature values stored on an asset.
    /// </summary>
    public static class AssetFeatureUtils
    {
        /// <summary>
        /// The features whose value the app reads as a model; stored or synced, such a value comes back as JSON.
        /// </summary>
        private static readonly Dictionary<string, Type> FeatureModels = new Dictionary<string, Type>
        {
            [SensorFeatureConstants.ChannelConfiguration] = typeof(ProfileConnectionInfo)
        };

        /// <summary>
        /// The asset's feature of that key; the JSON value of a feature read as a model is turned into that model.
        /// </summary>
        public static SensorFeatureValueRequest GetFeature(this AssetSensorResponse asset, string featureKey)
        {
            var feature = asset?.Sensor?.Features?.FirstOrDefault(f => f.FeatureKey == featureKey);
            if (feature?.FeatureValue is JToken json && FeatureModels.TryGetValue(featureKey, out var model))
                feature.FeatureValue = json.ToObject(model);
            return feature;
        }

        /// <summary>
        /// The stored schedule (an object or its JSON), else the default daily period; enabled as the PowerSavingMode feature says.
        /// </summary>
        public static PowerSavingConfig GetPowerSavingConfiguration(this AssetSensorResponse asset)
        {
            var value = asset.GetFeature(SensorFeatureConstants.PowerSavingConfiguration)?.FeatureValue;
            var config = value as PowerSavingConfig
                ?? (value == null ? null : JsonConvert.DeserializeObject<PowerSavingConfig>(value.ToString()))
                ?? new PowerSavingConfig();
            config.DayConfig ??= new PowerSavingPeriod(PowerSavingPeriod.DefaultStartTime, PowerSavingPeriod.DefaultDuration);
            config.IsEnabled = asset?.Sensor?.IsPowerSavingEnabled == true;
            return config;
        }

        public static AccelerometerRange? GetAccelerometerRange(this AssetSensorResponse asset)
        {
            var value = asset.GetFeature(SensorFeatureConstants.AccelerometerRangeConfiguration)?.FeatureValue?.ToString();
            return value == null ? (AccelerometerRange?)null : (AccelerometerRange)value.ParseInt();
        }

        public static OperatingMode GetOperatingMode(this AssetSensorResponse asset) =>
            (OperatingMode)ParseUtils.ParseInt(asset.GetFeature(SensorFeatureConstants.OperatingMode)?.FeatureValue?.ToString());
    }
}
