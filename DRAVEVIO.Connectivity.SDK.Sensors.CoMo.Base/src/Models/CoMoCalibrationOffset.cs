namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// The offset to be part of a calibration
    /// </summary>
    public class CoMoCalibrationOffset
    {
        /// <summary>
        /// The subtype of the offset
        /// </summary>
        public CalibrationOffsetType SubType { get; set; }
        /// <summary>
        /// Defines the new offset. This should be a value if the subtype of the offset is <see cref="CalibrationOffsetType.Temperature"/> or <see cref="CalibrationOffsetType.Pressure"/>
        /// </summary>
        public float? Offset { get; set; }

        /// <summary>
        /// Defines the new offset for the MEMS sensor. This should be if the subtype of the offset is <see cref="CalibrationOffsetType.MEMS"/>
        /// </summary>
        public CoMoCalibrationMEMSOffset MEMSOffset { get; set; }
    }
}
