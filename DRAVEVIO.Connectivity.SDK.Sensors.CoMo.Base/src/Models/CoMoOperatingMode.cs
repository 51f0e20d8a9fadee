namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// CoMo sensor operating modes
    /// 0 - Normal: Sensor is operational and state machine is transitioned to ACTIVE state
    /// 1 - Flight: Sensor radio is enabled but remains in IDLE state
    /// 2 - Armed:  Sensor requires a secure unlock to change the configuration but can otherwise operate normally. 
    ///             Armed mode applies to secure sensors only
    /// </summary>
    public enum CoMoOperatingMode
    {
        /// <summary>
        /// Normal mode, sensor will operate normaly and wakeup on charging and reed
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Flight mode, sensor will have radio disabled
        /// </summary>
        Flight = 1,

        /// <summary>
        /// Secure sensor power
        /// </summary>
        Armed = 2,

        /// <summary>
        /// Deep sleep mode
        /// </summary>
        DeepSleep = 3
    }
}
