/*
 * Checks and applies a suggested BLE advertisement interval for Edwin sensors, taken from the
 * sensor type property "AdvertismentInterval". Each public method builds a fresh
 * ConnectionImprovementModel from the sensor type. The model holds the parsed interval and is
 * marked invalid when the property is missing or empty. ApplySuggestedValuesToConfig writes that
 * interval into the Edwin settings. The two HasSuggestedValues overloads compare it with either
 * the feature reported by the sensor or the local config. GetSuggestedValuesAsSensorFeature hands
 * the parsed value to the injected feature factory as a feature request.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class ConnectionImprovementConfigEdwin : IConnectionImprovementConfig
    {
        private readonly FeatureFactoryEdwin _featureFactory;

        public ConnectionImprovementConfigEdwin(FeatureFactoryEdwin featureFactory)
        {
            _featureFactory = featureFactory;
        }
        public bool ApplySuggestedValuesToConfig(SensorConfigData config, SensorTypeResponse sensorTypeInfo)
        {
            // Expects config.SensorData to hold EdwinSettings; the as cast gives null for any
            // other type.
            var edwinSettings = config.SensorData as EdwinSettings;
            // When the type carries no interval, nothing is changed and false tells the caller no
            // values were applied.
            var model = new ConnectionImprovementModel(sensorTypeInfo);
            if (!model.IsValid)
                return false;
            // The interval is narrowed to 16 bits. In an unchecked context, 70000 would be stored
            // as 4464.
            edwinSettings.AdInterval = (ushort)model.BleAdvInterval.Value;
            // Sets bit 2 and leaves the other flags as they are, also when applied twice.
            edwinSettings.Flags|=4;
            return true;
        }

        public bool HasSuggestedValues(SensorDetailsResponse sensorDetails, SensorTypeResponse sensorTypeInfo)
        {
            // Gives false when the details, the feature list or a "BLEConnectionImprove" entry is
            // missing, or when its value is not a BleConnectionImproveModel. The first matching
            // entry wins.
            if (!(sensorDetails?.Features?.FirstOrDefault(p => p.FeatureKey == "BLEConnectionImprove")?.FeatureValue is BleConnectionImproveModel sensorModel))
                return false;

            var model = new ConnectionImprovementModel(sensorTypeInfo);
            // A sensor type without an interval has nothing to suggest, so the sensor counts as
            // already matching.
            if (!model.IsValid)
                return true;
            // Compares the interval the sensor reports with the type's interval.
            return sensorModel.BleAdvInterval == model.BleAdvInterval;

        }

        public bool HasSuggestedValues(SensorConfigData config, SensorTypeResponse sensorTypeInfo)
        {
            var sensorConfig = config.SensorData as EdwinSettings;
            var model = new ConnectionImprovementModel(sensorTypeInfo);
            if (!model.IsValid)
                return true;
            // Same rule as the other overload, but checks the local Edwin config's AdInterval
            // instead of the reported feature.
            return sensorConfig.AdInterval == model.BleAdvInterval;
        }

        public SensorFeatureRequest GetSuggestedValuesAsSensorFeature(AssetExtendedResponse asset, SensorTypeResponse sensorTypeInfo)
        {
            // Does not check validity; the property is parsed directly, whatever it holds.
            var model = new BleConnectionImproveModel
            {
                BleAdvInterval = ParseUtils.ParseInt(GetPropertyValue(sensorTypeInfo, "AdvertismentInterval"), System.Globalization.NumberStyles.Any)
            };
            return _featureFactory.BuildBleConnectionImprovment(asset, model);
        }

        /// <summary>
        /// Applying these values always asks for a reboot.
        /// </summary>
        public bool IsRebootRequired()
        {
            return true;
        }
        /// <summary>
        /// Returns null when the type, its property list or the key is absent. With duplicate keys,
        /// the first one wins.
        /// </summary>
        private static string GetPropertyValue(SensorTypeResponse sensorType, string key)
        {
            var value = sensorType?.TypeProperties?.FirstOrDefault(p => p.PropertyKey == key)?.PropertyValue;
            return value;
        }

        private class ConnectionImprovementModel : BleConnectionImproveModel
        {
            public ConnectionImprovementModel(SensorTypeResponse sensorType)
            {
                // IsValid must be set before GetAdvInterval runs, because that method may clear
                // it. Setting it afterwards would hide a missing property.
                IsValid = true;
                BleAdvInterval = GetAdvInterval(sensorType);
            }

            private int GetAdvInterval(SensorTypeResponse sensorType)
            {
                string value = GetPropertyValue(sensorType, "AdvertismentInterval");
                // An empty or missing value only marks the model invalid. Parsing still runs, and
                // its result still becomes BleAdvInterval.
                if (string.IsNullOrEmpty(value))
                    IsValid = false;
                var advName = ParseUtils.ParseInt(GetPropertyValue(sensorType, "AdvertismentInterval"), System.Globalization.NumberStyles.Any);

                return advName;
            }

            public bool IsValid { get; private set; }
        }
    }
}
