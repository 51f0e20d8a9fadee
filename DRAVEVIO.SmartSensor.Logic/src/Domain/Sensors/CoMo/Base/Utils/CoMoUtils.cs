/*
 * Gives CoMo-specific sensor rules: replacement candidates, whether a sensor counts as active,
 * operating modes and password limits. Replacement candidates and the active check depend on the
 * asset type of the SensorTypeKey passed to the constructor. Speed-rotation calibration is not
 * supported, and editing an asset never produces a feature request.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils
{
    public class CoMoUtils : ISensorUtils
    {
        /// <summary>
        /// Its AssetType is the only input that GetSupportedSensorTypesForReplacement and
        /// IsSensorActive use from this key.
        /// </summary>
        private readonly SensorTypeKey _sensorType;

        public CoMoUtils(SensorTypeKey sensorType) 
        {
            _sensorType = sensorType;
        }        

        public SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction)
        {
            // Callers must not request a speed-rotation calibration feature for CoMo sensors,
            // because this always throws.
            throw new NotSupportedException();
        }

        public SensorFeatureRequest GetAffectedSensorFeaturesByEditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest)
        {
            // Stays null, so editing an asset never changes CoMo sensor features.
            SensorFeatureRequest result = null;

            return result;
        }
        public PasswordInformation GetPasswordInformation()
        {
            // Passwords must be 8 to 32 characters and may contain more than digits; AID is
            // reported as unsupported.
            return new PasswordInformation
            {
                DefaultPasskey = "<DEFAULT_PASSKEY>",
                MinPasswordLength = 8,
                MaxPasswordLength = 32,
                IsNumericPassword = false,
                IsAidSupported = false
            };
        }

        public IEnumerable<OperatingModeItem> GetOperatingModes()
        {
            // Only the standard mode is enabled; the other two modes are listed but disabled.
            return new[]
            {
                new OperatingModeItem(OperatingMode.StandardMode, true),
                new OperatingModeItem(OperatingMode.FlightMode, false),
                new OperatingModeItem(OperatingMode.DeepSleepMode, false)
            };
        }

        public SensorType[] GetSupportedSensorTypesForReplacement()
        {
            // Pump assets accept CoMoOG or CoMoBase as a replacement; Wimon and every other asset
            // type accept only CoMoOG.
            switch (_sensorType.AssetType)
            {
                case AssetTypeId.Wimon:
                    return new SensorType[] { SensorType.CoMoOG };
                case AssetTypeId.Pump:
                    return new SensorType[] { SensorType.CoMoOG, SensorType.CoMoBase };
                default:
                    return new SensorType[] { SensorType.CoMoOG };
            }
        }

        public bool IsSensorActive(AssetExtendedResponse asset)
        {
            // Only a motor sensor on the 16 g range counts as inactive; every other combination is
            // active.
            return _sensorType.AssetType != AssetTypeId.Motor || (AccelerometerRange)asset.SensorRange != AccelerometerRange.SixTeen;
        }
    }
}
