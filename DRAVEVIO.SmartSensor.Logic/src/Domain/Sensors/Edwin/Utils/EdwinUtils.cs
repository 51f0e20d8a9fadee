/*
 * Supplies the Edwin answers to the generic sensor utility contract: password rules, operating
 * modes, replacement compatibility and which sensor features an asset edit affects. Speed-rotation
 * calibration is rejected with NotSupportedException, and every asset counts as active. The edit
 * check compares bearing part number and nominal speed between the stored asset and the edit
 * request. When either one changed, it asks the feature factory for a commissioning-settings
 * feature.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class EdwinUtils : ISensorUtils
    {
        private readonly FeatureFactoryEdwin _featureFactory;

        public EdwinUtils(FeatureFactoryEdwin featureFactory)
        {
            _featureFactory = featureFactory;
        }

        public SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction)
        {
            // Callers must not request speed-rotation calibration for Edwin; this always throws.
            throw new NotSupportedException();
        }

        public SensorFeatureRequest GetAffectedSensorFeaturesByEditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest)
        {
            // If either property list is missing, no feature is affected and null is returned.
            if (asset?.AssetProperties != null && editRequest?.AssetProperties != null)
            {
                var assetPropertyType = "Bearing_PartNumber";
                var currentPartNumber = GetAssetPropertyValue(asset.AssetProperties, assetPropertyType);
                var editPartNumber = GetAssetPropertyValue(editRequest.AssetProperties, assetPropertyType);

                assetPropertyType = "Bearing_NominalSpeed";
                var currentNomSpeed = ParseUtils.ParseDouble(GetAssetPropertyValue(asset.AssetProperties, assetPropertyType));
                var editNomSpeed = ParseUtils.ParseDouble(GetAssetPropertyValue(editRequest.AssetProperties, assetPropertyType));
                
                // Part numbers are compared as strings and speeds as values parsed by ParseUtils.
                // A property absent on both sides gives null on both sides and counts as
                // unchanged. For example, a changed part number with the same speed still returns
                // the feature.
                if (editPartNumber != currentPartNumber || editNomSpeed != currentNomSpeed)
                {
                    return _featureFactory.BuildSetCommissioningSettingsFeature(asset, false);
                }
            }

            return null;

        }

        public PasswordInformation GetPasswordInformation()
        {
            // Passkeys are exactly four digits, since the minimum and maximum lengths are equal
            // and IsNumericPassword is set.
            return new PasswordInformation
            {
                DefaultPasskey = "0000",
                MinPasswordLength = 4,
                MaxPasswordLength = 4,
                IsNumericPassword = true,
                IsAidSupported = false
            };
        }

        private string GetAssetPropertyValue(IEnumerable<AssetPropertyResponse> assetProperties, string assetPropertyType)
        {
            // Returns the value text of the first property of the given type. It returns null when
            // the list is null, no property matches, or the value is null.
            return assetProperties?.FirstOrDefault(p => p.AssetPropertyType == assetPropertyType)?.AssetPropertyValue?.ToString();
        }

        /// <summary>
        /// Same lookup for request-side properties, so current and edited values are read the same
        /// way.
        /// </summary>
        private string GetAssetPropertyValue(IEnumerable<AssetPropertyValueRequest> assetProperties, string assetPropertyType)
        {
            return assetProperties?.FirstOrDefault(p => p.AssetPropertyType == assetPropertyType)?.AssetPropertyValue?.ToString();
        }

        public IEnumerable<OperatingModeItem> GetOperatingModes()
        {
            // Standard and deep sleep modes, in that order.
            return new[]
            {
                new OperatingModeItem(OperatingMode.StandardMode, true),
                new OperatingModeItem(OperatingMode.DeepSleepMode, false)
            };
        }

        public SensorType[] GetSupportedSensorTypesForReplacement() => new[] { SensorType.Edwin };
        public bool IsSensorActive(AssetExtendedResponse asset) => true;
    }
}
