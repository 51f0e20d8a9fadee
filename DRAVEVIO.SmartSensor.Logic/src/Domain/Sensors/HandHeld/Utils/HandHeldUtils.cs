using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Utils
{
    /// <summary>
    /// HandHeld rules: a hand-held device without passkey, operating modes, calibrations or
    /// replacement; always at hand, so active. The actions that need more find no job for it.
    /// </summary>
    public class HandHeldUtils : ISensorUtils
    {
        public SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction)
        {
            throw new NotSupportedException();
        }

        public SensorFeatureRequest GetAffectedSensorFeaturesByEditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest) => null;

        public PasswordInformation GetPasswordInformation() => new PasswordInformation();

        public IEnumerable<OperatingModeItem> GetOperatingModes() => new[] { new OperatingModeItem(OperatingMode.StandardMode) };

        public SensorType[] GetSupportedSensorTypesForReplacement() => null;

        public bool IsSensorActive(AssetExtendedResponse asset) => true;
    }
}
