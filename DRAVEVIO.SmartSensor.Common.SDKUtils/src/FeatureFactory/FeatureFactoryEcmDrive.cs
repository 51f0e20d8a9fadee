/*
 * Builds the EcmDrive self-test request for an asset; no sensor data is taken, and SensorSelfTest
 * is sent with a new empty object as its value.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
    using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
    using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;

    public class FeatureFactoryEcmDrive : FeatureFactoryBase
    {
        public SensorFeatureRequest BuildSelfTestFeature(AssetSensorResponse asset)
        {
            return BuildFeatureRequest(asset, Feature.Build("SensorSelfTest", new object()));
        }
    }
}
