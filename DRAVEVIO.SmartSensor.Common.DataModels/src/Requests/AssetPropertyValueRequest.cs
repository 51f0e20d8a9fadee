/*
 * Pairs an asset property type name with a value of any type.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class AssetPropertyValueRequest
    {
        public string AssetPropertyType { get; set; }

        public object AssetPropertyValue { get; set; }
    }
}
