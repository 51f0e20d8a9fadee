/*
 * Three floats, AccRmsX, AccRmsY and AccRmsZ, one for each axis.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class ShockDetectionValueModel
    {
        public float AccRmsX { get; set; }

        public float AccRmsY { get; set; }

        public float AccRmsZ { get; set; }
    }
}
