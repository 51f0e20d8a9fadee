/*
 * Holds three float readings, one for each axis X, Y and Z, with no checks.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class AccelerometerDeflectionModel
    {
        public float AxisX { get; set; }

        public float AxisY { get; set; }

        public float AxisZ { get; set; }
    }
}
