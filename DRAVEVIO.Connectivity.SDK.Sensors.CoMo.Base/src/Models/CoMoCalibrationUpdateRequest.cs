namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Class which holds information required to be used to downgrade CoMo firmware
    /// </summary>
    public class CoMoCalibrationUpdateRequest
    {
        /// <summary>
        /// The CoMo (application) firmware base version in the pattern "major.minor.patch'
        /// </summary>
        public string BaseFirmwareVersion { get; set; }
        /// <summary>
        /// The calibration data to write to calibration block before performing the calibration process
        /// </summary>
        public CoMoCalibrationData CalibrationData { get; set; }
    }
}
