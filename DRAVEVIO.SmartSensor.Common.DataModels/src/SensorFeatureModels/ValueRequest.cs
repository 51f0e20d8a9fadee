/*
 * Wraps a single string Value, which is null until it is set.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class ValueRequest
    {
        public string Value { get; set; }
    }
}
