namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Gain parameters for the MEMS sensor for calibration
    /// </summary>
    public class CoMoCalibrationConstantData
    {
        /// <summary>
        /// The gain parameter for X-Axis
        /// </summary>
        public float? CalibrationConstantX { get; set; }
        /// <summary>
        /// The gain parameter for Y-Axis
        /// </summary>
        public float? CalibrationConstantY { get; set; }
        /// <summary>
        /// The gain parameter for Z-Axis
        /// </summary>
        public float? CalibrationConstantZ { get; set; }
    }
}
