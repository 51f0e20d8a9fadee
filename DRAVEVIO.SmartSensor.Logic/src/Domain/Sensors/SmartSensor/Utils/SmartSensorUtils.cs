/*
 * Holds the default SmartSensor behavior behind ISensorUtils, with every member virtual so sensor
 * variants can override it. By default there is no speed-rotation calibration and no feature
 * changed by asset edits. It also fixes the passkey rules, offers two operating modes and treats
 * every sensor as active.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    /// <summary>
    /// SmartSensor rules: numeric 4-digit passkeys (sent as one uint16, as at pairing) with an AID, the standard and flight operating
    /// modes, replacement by the same sensor type only.
    /// </summary>
    public class SmartSensorUtils : ISensorUtils
    {
        public virtual SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction)
        {
            // Calibration of the rotation direction is not offered here, so callers reach
            // NotSupportedException unless a subclass overrides this.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Null means that editing the asset changes no sensor feature.
        /// </summary>
        public virtual SensorFeatureRequest GetAffectedSensorFeaturesByEditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest) => null;

        public virtual PasswordInformation GetPasswordInformation()
        {
            // A minimum and maximum length of 4 fix the passkey at exactly four characters, and
            // all of them must be numeric.
            return new PasswordInformation
            {
                DefaultPasskey = "0000",
                MinPasswordLength = 4,
                MaxPasswordLength = 4,
                IsNumericPassword = true,
                IsAidSupported = true
            };
        }

        public virtual IEnumerable<OperatingModeItem> GetOperatingModes()
        {
            // Only the standard and flight modes are offered, in that order.
            return new[]
            {
                new OperatingModeItem(OperatingMode.StandardMode, true),
                new OperatingModeItem(OperatingMode.FlightMode, false)
            };
        }

        /// <summary>
        /// A SmartSensor may be replaced by a SmartSensor or by a Pump sensor.
        /// </summary>
        public virtual SensorType[] GetSupportedSensorTypesForReplacement() => new[] { SensorType.SmartSensor, SensorType.Pump };

        /// <summary>
        /// Every asset counts as active, whatever its state.
        /// </summary>
        public virtual bool IsSensorActive(AssetExtendedResponse asset) => true;
    }
}
