/*
 * A sensor feature list whose measured current lives in the MeasuredCurrent feature; calibrated
 * speed is a plain field.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class SensorCalibratedData : SensorFeatureSetBase
    {
        /// <summary>
        /// Reads 0 unless the stored value is a boxed float.
        /// </summary>
        public float MeasuredCurrent { get => Get<float>("MeasuredCurrent"); set => Set("MeasuredCurrent", value); }

        public float CalibratedSpeed { get; set; }

        public object SensorData { get; set; }
    }
}
