namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Class which holds information required to fix advanced self test issues
    /// </summary>
    public class CoMoAdvancedSelfTestRequest
    {
        /// <summary>
        /// The CoMo (base sensing element) firmware version in the pattern "major.minor.patch'
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
}
