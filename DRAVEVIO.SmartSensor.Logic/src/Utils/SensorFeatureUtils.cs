using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Data;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class SensorFeatureUtils
    {
        private const string SelfTestFeature = "SensorSelfTest";

        /// <summary>
        /// Whether the firmware of that sensor type has the feature enabled, as the stored firmware
        /// details say; unknown firmware has none.
        /// </summary>
        public static async Task<bool> HasFeatureAsync(this SensorType sensorType, string firmwareVersion, string featureKey)
        {
            var details = await FirmwareRepositoryUtils.GetFirmwareDetailsAsync(sensorType, firmwareVersion);
            return details?.SensorFeatures?.Any(f => f.IsEnabled && f.FeatureTypeKey == featureKey) == true;
        }

        public static async Task<bool> IsSelfTestRequiredAsync(AssetExtendedResponse asset) =>
            asset?.SensorTypeKey != null && await HasFeatureAsync(asset.SensorTypeKey.SensorType, asset.FirmwareVersion, SelfTestFeature);

        /// <summary>
        /// The calibration is still to be written until the asset reports it completed ("1").
        /// </summary>
        public static bool IsWriteCalibrationRequired(AssetExtendedResponse asset) =>
            asset.GetFeature(SensorFeatureConstants.WriteCalibrationSettingsCompleted)?.FeatureValue?.ToString() != "1";
    }
}
