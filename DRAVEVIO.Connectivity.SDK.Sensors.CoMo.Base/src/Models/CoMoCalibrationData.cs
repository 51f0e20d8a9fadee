namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// The calibration data for the CoMo sensor containing all calibration parameters
    /// </summary>
    public class CoMoCalibrationData
    {
        /// <summary>
        /// The battery voltage gain parameter
        /// </summary>
        public float? BatteryVoltageConstant { get; set; }
        /// <summary>
        /// The CPU temperature offset parameter
        /// </summary>
        public float? CPUTemperatureOffset { get; set; }
        /// <summary>
        /// The gain parameter of the Piezo-Electric accelerometer
        /// </summary>
        public float? PiezoAccelerometerConstant { get; set; }
        /// <summary>
        /// The gain parameter set of the MEMS accelerometer
        /// </summary>
        public float? MEMSAccelerometerConstant { get; set; }
    }
}
