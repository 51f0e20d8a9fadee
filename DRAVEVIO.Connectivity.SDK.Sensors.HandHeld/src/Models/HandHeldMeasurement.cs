/*
 * Holds one decoded measurement record, filled by HandHeldCodec.DecodeMeasurement. Most values
 * travel as two-byte halves widened to float, and the four quality values are single bytes. The
 * property order here is not the record layout; the decoder's read order is.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models
{
    /// <summary>
    /// One guided measurement: M0 the machine, M1 the non-drive end probe, M2 the drive end probe.
    /// </summary>
    public class HandHeldMeasurement
    {
        /// <summary>
        /// Read first, straight after the four-byte timestamp.
        /// </summary>
        public float TemperatureDE { get; set; }
        public float TemperatureNDE { get; set; }
        public float OverallVibration { get; set; }
        public float RMSVelocityXM1 { get; set; }
        public float RMSVelocityYM1 { get; set; }
        public float RMSVelocityZM1 { get; set; }
        public float RMSVelocityXM2 { get; set; }
        public float RMSVelocityYM2 { get; set; }
        public float RMSVelocityZM2 { get; set; }
        public float RMSAccelerationXM1 { get; set; }
        public float RMSAccelerationYM1 { get; set; }
        public float RMSAccelerationZM1 { get; set; }
        public float RMSAccelerationXM2 { get; set; }
        public float RMSAccelerationYM2 { get; set; }
        public float RMSAccelerationZM2 { get; set; }
        /// <summary>
        /// The decoder reads M0, M1 and M2 in turn for both line frequency and running speed.
        /// </summary>
        public float LineFrequencyM0 { get; set; }
        public float LineFrequencyM1 { get; set; }
        public float LineFrequencyM2 { get; set; }
        public float RunningSpeedM0 { get; set; }
        public float RunningSpeedM1 { get; set; }
        public float RunningSpeedM2 { get; set; }
        /// <summary>
        /// The four quality bytes are read last, after every half-precision value.
        /// </summary>
        public byte LineFreqCalcQualityM1 { get; set; }
        public byte LineFreqCalcQualityM2 { get; set; }
        public byte RunningSpeedCalcQualityM1 { get; set; }
        public byte RunningSpeedCalcQualityM2 { get; set; }
        public float AccelerationHorizontalM1 { get; set; }
        public float AccelerationHorizontalM2 { get; set; }
        public float VelocityHorizontalM1 { get; set; }
        public float VelocityHorizontalM2 { get; set; }
        public float HighFrequencyRmsM1 { get; set; }
        public float HighFrequencyRmsM2 { get; set; }
        public float HighFrequencyCrestFactorM1 { get; set; }
        public float HighFrequencyCrestFactorM2 { get; set; }
        /// <summary>
        /// Keeps the whole array handed to the decoder, its leading timestamp included, along with
        /// that timestamp as a separate value.
        /// </summary>
        public HandHeldRawDataSetResponse RawData { get; set; }
    }
}
