namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// A calibration offset entry for a single axis of the MEMS sensor
    /// </summary>
    public class CoMoCalibrationMEMSOffset
    {
        /// <summary>
        /// The axis to specify the offset for
        /// </summary>
        public AxisCode AxisCode { get; set; }
        /// <summary>
        /// The calibration data to specify. This should contain the data to specified axis!
        /// </summary>
        public CoMoCalibrationConstantData CalibrationData { get; set; }
    }
}
