using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Basic error log entry of a CoMo device
    /// </summary>
    public class CoMoBasicErrorLogData : ICoMoLogData
    {
        /// <summary>
        /// An LUT error Code defined in <see cref="IoLiteErrorCodes" />
        /// </summary>
        public byte ErrorCode { get; set; }

        /// <summary>
        /// Translated Platform Error Code
        /// </summary>
        public byte PlatformCode { get; set; }

        /// <summary>
        /// Translated Peripheral Error Code
        /// </summary>
        public byte PeripheralCode { get; set; }

        /// <summary>
        /// Translated Application Error Code
        /// </summary>
        public byte ApplicationCode { get; set; }
    }
}
