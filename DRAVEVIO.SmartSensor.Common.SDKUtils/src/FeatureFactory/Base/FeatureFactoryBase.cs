/*
 * Base factory that wraps one or more sensor features into a feature request stamped with the
 * asset's identity; each public builder supplies one feature key and value, and derived factories
 * reuse BuildFeatureRequest for their own features.
 */
using System;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base
{
    /// <summary>
    /// Builds feature requests common to all sensor families; the asset may be null (MSR).
    /// </summary>
    public class FeatureFactoryBase
    {
        public SensorFeatureRequest BuildOperatingModeFeature(AssetSensorResponse asset, OperatingMode operatingMode)
        {
            // The mode is sent as its underlying integer in text, so a mode with value 2 becomes
            // "2".
            return BuildFeatureRequest(asset, Feature.Build(SensorFeatureConstants.OperatingMode, ((int)operatingMode).ToString()));
        }

        public SensorFeatureRequest BuildSetCommissioningSettingsFeature(AssetSensorResponse asset, bool isSet)
        {
            return BuildFeatureRequest(asset, Feature.Build(SensorFeatureConstants.SetCommissioningSettings, isSet ? "1" : "0"));
        }

        public SensorFeatureRequest BuildBatteryFeature(AssetSensorResponse asset, float batteryVoltage)
        {
            return BuildFeatureRequest(asset, Feature.Build(SensorFeatureConstants.BatteryLevel, batteryVoltage));
        }

        public SensorFeatureRequest BuildBleConnectionImprovment(AssetSensorResponse asset, BleConnectionImproveModel model)
        {
            return BuildFeatureRequest(asset, Feature.Build(SensorFeatureConstants.BLEConnectionImprove, model));
        }

        /// <summary>
        /// With a null asset both IDs are null and SensorTypeId is the integer of SensorType.None.
        /// </summary>
        protected SensorFeatureRequest BuildFeatureRequest(AssetSensorResponse asset, params Feature[] features)
        {
            // Read once so every feature in the request carries the same UTC timestamp.
            var timeStamp = DateTime.UtcNow;
            return new SensorFeatureRequest
            {
                UniqueId = asset?.UniqueID,
                SensorIdentifier = asset?.DeviceID,
                SensorTypeId = (int)(asset?.SensorType ?? SensorType.None),
                Features = features.Select(f => new SensorFeatureValueRequest { FeatureKey = f.Key, FeatureValue = f.Value, TimeStamp = timeStamp }).ToList()
            };
        }
    }
}
