using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    public class FeatureFactorySmartSensor : FeatureFactorySmartSensorBase
    {
        /// <summary>
        /// The on/off state goes as PowerSavingMode ("1"/"0"), which is where the asset reads it
        /// back; the schedule as PowerSavingConfiguration.
        /// </summary>
        public SensorFeatureRequest BuildPowerSavingFeature(AssetSensorResponse asset, PowerSavingConfig powerSavingConfig)
        {
            return BuildFeatureRequest(asset,
                Feature.Build(SensorFeatureConstants.PowerSavingMode, powerSavingConfig.IsEnabled ? "1" : "0"),
                Feature.Build(SensorFeatureConstants.PowerSavingConfiguration, powerSavingConfig));
        }

        /// <summary>
        /// The master motor sensor's speed synchronization state, as EnableSpeedSync ("1"/"0").
        /// </summary>
        public SensorFeatureRequest BuildSyncSpeedFeature(AssetSensorResponse asset, bool isEnabled)
        {
            return BuildFeatureRequest(asset, Feature.Build(SensorFeatureConstants.EnableSpeedSync, isEnabled ? "1" : "0"));
        }
    }
}
