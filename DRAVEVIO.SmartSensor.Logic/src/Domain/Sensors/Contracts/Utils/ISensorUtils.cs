/*
 * Declares sensor-type helpers: feature requests for speed rotation calibration and for asset
 * edits, password information, operating modes, the sensor types allowed as replacements, and
 * whether an asset's sensor counts as active.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface ISensorUtils
    {
        /// <summary>
        /// Combines the asset, a measurement and the chosen rotation direction into one feature
        /// request.
        /// </summary>
        SensorFeatureRequest BuildSpeedRotationCalibrationFeature(AssetExtendedResponse asset, MeasurementData measurement, SpeedRotationDirection direction);

        SensorFeatureRequest GetAffectedSensorFeaturesByEditAsset(AssetExtendedResponse asset, EditAssetRequest editRequest);

        PasswordInformation GetPasswordInformation();

        IEnumerable<OperatingModeItem> GetOperatingModes();

        SensorType[] GetSupportedSensorTypesForReplacement();

        bool IsSensorActive(AssetExtendedResponse asset);
    }
}
