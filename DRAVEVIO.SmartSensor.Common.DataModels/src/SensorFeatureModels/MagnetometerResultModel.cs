/*
 * One bool per axis, unlike AccelerometerDeflectionModel, which holds float values.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class MagnetometerResultModel
    {
        public bool AxisX { get; set; }

        public bool AxisY { get; set; }

        public bool AxisZ { get; set; }
    }
}
