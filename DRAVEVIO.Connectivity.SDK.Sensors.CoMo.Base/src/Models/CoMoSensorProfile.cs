namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Represents the various sensor profiles available.
    /// </summary>
    public enum CoMoSensorProfile
    {
        /// <summary>
        /// Denotes the Motor sensor profile.
        /// </summary>
        Motor = 1,

        /// <summary>
        /// Denotes the Pump sensor profile.
        /// </summary>
        Pump = 2,

        /// <summary>
        /// Denotes a generic sensor profile.
        /// </summary>
        Generic = 3
    }
}
