namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base
{
    /// <summary>
    /// One feature key and its value, turned into a SensorFeatureValueRequest by FeatureFactoryBase.
    /// </summary>
    public class Feature
    {
        public string Key { get; private set; }

        public object Value { get; private set; }

        public static Feature Build(string key, object value)
        {
            return new Feature { Key = key, Value = value };
        }
    }
}
