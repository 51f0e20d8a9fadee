/*
 * Supplies the SALT answers to the ISensorUtils queries. The password policy is fixed, every asset
 * is reported as active, and the asset-edit, operating-mode and replacement queries return null,
 * so callers must handle null from these. None of the methods read their arguments or keep state.
 */
using System.Collections.Generic;

using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Utils
{
    public class SaltUtils: ISensorUtils
    {
        public SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction)
        {
            throw new System.NotImplementedException();
        }

        public SensorFeatureRequest GetAffectedSensorFeaturesByEditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest)
        {
            // Returns null for every asset and edit, so callers get no affected feature for SALT.
            return null;
        }

        public IEnumerable<OperatingModeItem> GetOperatingModes()
        {
            return null;
        }

        /// <summary>
        /// Minimum and maximum length are both 4, and the password is numeric, so passkeys are
        /// exactly four digits. The default passkey fits that same shape.
        /// </summary>
        public PasswordInformation GetPasswordInformation()
        {
            return new PasswordInformation
            {
                DefaultPasskey = "1234",
                MinPasswordLength = 4,
                MaxPasswordLength = 4,
                IsNumericPassword = true,
                IsAidSupported = false
            };
        }

        public SensorType[] GetSupportedSensorTypesForReplacement()
        {
            return null;
        }

        /// <summary>
        /// Every SALT asset counts as active, whatever its data.
        /// </summary>
        public bool IsSensorActive(AssetExtendedResponse asset)
        {
            return true;
        }
    }
}
