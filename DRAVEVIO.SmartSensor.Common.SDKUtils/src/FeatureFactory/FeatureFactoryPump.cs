/*
 * Builds one request holding two features, MasterMotorMAC and MasterMotorSensorIdentifier, for a
 * pump asset, so the motor sensor's MAC and identifier are sent together; the class derives from
 * FeatureFactorySmartSensorBase.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
    using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
    using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
    using DataModels.SensorFeatureModels;

    public class FeatureFactoryPump : FeatureFactorySmartSensorBase
    {
        public SensorFeatureRequest BuildSyncSpeedFeature(AssetSensorResponse asset, string motorSensorMac, string motorSensorId)
        {
            return BuildFeatureRequest(asset, Feature.Build("MasterMotorMAC", motorSensorMac), Feature.Build("MasterMotorSensorIdentifier", motorSensorId));
        }
    }
}
