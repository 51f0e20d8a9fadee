/*
 * Pairs two AccelerometerDeflectionModel instances, one positive and one negative, and either may
 * be null.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class AccelerometerResultModel
    {
        public AccelerometerDeflectionModel PositiveDeflection { get; set; }

        public AccelerometerDeflectionModel NegativeDeflection { get; set; }
    }
}
