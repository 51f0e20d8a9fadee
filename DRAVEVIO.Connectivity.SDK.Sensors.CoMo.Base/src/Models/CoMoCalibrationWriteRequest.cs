namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Class which holds information for the calibration write process
    /// </summary>
    public class CoMoCalibrationWriteRequest
    {
        /// <summary>
        /// The CoMo (base sensing element) firmware version in the pattern "major.minor.patch'
        /// </summary>
        public string FirmwareVersion { get; set; }
        /// <summary>
        /// The calibration data to write to calibration block
        /// </summary>
        public CoMoCalibrationData CalibrationData { get; set; }
    }
}
