/*
 * Builds the MSR ChannelConfiguration request for an asset, passing the given
 * ProfileConnectionInfo as the feature value without mapping it into another model.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
    using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
    using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
    using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;

    public class FeatureFactoryMSR : FeatureFactoryBase
    {
        public SensorFeatureRequest BuildChannelConfigurationFeature(AssetSensorResponse asset, ProfileConnectionInfo channelConfig)
        {
            return BuildFeatureRequest(asset, Feature.Build("ChannelConfiguration", channelConfig));
        }
    }
}
