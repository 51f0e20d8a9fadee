/*
 * Compares a sensor's BLE connection settings (mode, advertising interval, on time, off time) with
 * the values suggested by its sensor type. It can also write those suggestions into a config or
 * build them as a feature request. The suggested values come from the type properties BLEAlwaysON,
 * AdvertismentInterval, BLEOnTime and BLEOffTime, found by GetPropertyValue and parsed as ints.
 * SuggestedConfigurations gathers all four and marks itself invalid if any is missing or empty,
 * and the comparing and applying methods check that flag first.
 */
using System.Globalization;
using System.Linq;

using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Utils
{
    public class ConnectionImprovementConfigSmartSensor: Contracts.Utils.IConnectionImprovementConfig
    {
        private readonly FeatureFactorySmartSensorBase _featureFactory;

        public ConnectionImprovementConfigSmartSensor(FeatureFactorySmartSensorBase featureFactory)
        {
            _featureFactory = featureFactory;
        }

        public bool HasSuggestedValues(SensorDetailsResponse sensorDetails, SensorTypeResponse sensorTypeInfo)
        {
            // Takes the first feature keyed BLEConnectionImprove; if none exists, or its value is
            // not a BleConnectionImproveModel, the method returns false.
            var cic = sensorDetails?.Features?.FirstOrDefault(p => p.FeatureKey == "BLEConnectionImprove")?.FeatureValue as BleConnectionImproveModel;
            if (cic == null)
                return false;

            var suggestedConfigurations = new SuggestedConfigurations(sensorTypeInfo);
            // When the sensor type lacks any suggested value there is nothing to compare against,
            // so the settings count as already matching.
            if (!suggestedConfigurations.IsValid)
                return true;

            return cic.BleMode == suggestedConfigurations.BleMode
                && cic.BleAdvInterval == suggestedConfigurations.BleAdvInterval
                && cic.BleOnTime == suggestedConfigurations.BleOnTime
                && cic.BleOffTime == suggestedConfigurations.BleOffTime;
        }

        public bool HasSuggestedValues(SensorConfigData config, SensorTypeResponse sensorTypeInfo)
        {
            var sensorConfig = config.SensorData as SmartSensorTagConfig;
            var suggestedConfigurations = new SuggestedConfigurations(sensorTypeInfo);
            if (!suggestedConfigurations.IsValid)
                return true;

            // All four settings must equal the suggestions; a single difference gives false.
            return sensorConfig.BleMode == suggestedConfigurations.BleMode
                && sensorConfig.BleAdvInterval == suggestedConfigurations.BleAdvInterval
                && sensorConfig.BleOnTime == suggestedConfigurations.BleOnTime
                && sensorConfig.BleOffTime == suggestedConfigurations.BleOffTime;
        }

        public bool ApplySuggestedValuesToConfig(SensorConfigData config, SensorTypeResponse sensorTypeInfo)
        {
            var sensorConfig = config.SensorData as SmartSensorTagConfig;
            var suggestedConfigurations = new SuggestedConfigurations(sensorTypeInfo);
            // Returns false and leaves the config unchanged if any suggested value is missing.
            if (!suggestedConfigurations.IsValid)
                return false;

            // The parsed ints are cast down to the config's byte and short fields.
            sensorConfig.BleMode = (byte)suggestedConfigurations.BleMode;
            sensorConfig.BleAdvInterval = (short)suggestedConfigurations.BleAdvInterval;
            sensorConfig.BleOnTime = (short)suggestedConfigurations.BleOnTime;
            sensorConfig.BleOffTime = (short)suggestedConfigurations.BleOffTime;

            return true;
        }

        public SensorFeatureRequest GetSuggestedValuesAsSensorFeature(AssetExtendedResponse asset, SensorTypeResponse sensorTypeInfo)
        {
            // Builds the model straight from the type properties without the validity check used
            // elsewhere, so missing properties reach ParseUtils.ParseInt as null.
            var bleCic = new BleConnectionImproveModel()
            {
                BleMode = ParseUtils.ParseInt(GetPropertyValue(sensorTypeInfo, "BLEAlwaysON"), NumberStyles.Any),
                BleAdvInterval = ParseUtils.ParseInt(GetPropertyValue(sensorTypeInfo, "AdvertismentInterval"), NumberStyles.Any),
                BleOnTime = ParseUtils.ParseInt(GetPropertyValue(sensorTypeInfo, "BLEOnTime"), NumberStyles.Any),
                BleOffTime = ParseUtils.ParseInt(GetPropertyValue(sensorTypeInfo, "BLEOffTime"), NumberStyles.Any)
            };
            // The explicit cast throws InvalidCastException if the asset is not an
            // AssetSensorResponse.
            return _featureFactory.BuildBleConnectionImprovment((AssetSensorResponse)asset, bleCic);
        }

        public bool IsRebootRequired()
        {
            // Always reports that no reboot is required.
            return false;
        }

        private class SuggestedConfigurations: BleConnectionImproveModel
        {
            public SuggestedConfigurations(SensorTypeResponse sensorType)
            {
                // Set before the lookups because each GetValue may clear it; setting it afterwards
                // would hide a missing value.
                IsValid = true;
                BleMode = GetValue(sensorType, "BLEAlwaysON");
                BleAdvInterval = GetValue(sensorType, "AdvertismentInterval");
                BleOnTime = GetValue(sensorType, "BLEOnTime");
                BleOffTime = GetValue(sensorType, "BLEOffTime");
            }

            private int GetValue(SensorTypeResponse sensorType, string key)
            {
                var value = GetPropertyValue(sensorType, key);
                if (string.IsNullOrEmpty(value))
                    IsValid = false;
                // Parses even when the value is missing, so the fields are filled either way and
                // only IsValid tells a usable set from an unusable one.
                return ParseUtils.ParseInt(value, NumberStyles.Any);
            }

            public bool IsValid { get; private set; }
        }

        private static string GetPropertyValue(SensorTypeResponse sensorType, string key)
        {
            // A null sensor type, a null property list or no matching key all give null; with
            // duplicate keys the first wins.
            return sensorType?.TypeProperties?.FirstOrDefault(p => p.PropertyKey == key)?.PropertyValue;
        }
    }
}
