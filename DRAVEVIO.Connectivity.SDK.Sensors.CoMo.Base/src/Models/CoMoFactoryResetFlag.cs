namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Represents the flags used to initiate a factory reset.
    /// </summary>
    public enum CoMoFactoryResetFlag
    {
        /// <summary>
        /// Represents a flag to reset the tag configuration.
        /// </summary>
        TagConfig = 0x01,

        /// <summary>
        /// Represents a flag to reset the trend data.
        /// </summary>
        TrendData = 0x02,

        /// <summary>
        /// Represents a flag to reset the nameplate information.
        /// </summary>
        Nameplate = 0x04,

        /// <summary>
        /// Represents a flag to reset the stored passwords.
        /// </summary>
        Password = 0x08,

        /// <summary>
        /// Represents a flag to reset the calibration data.
        /// </summary>
        Calibration = 0x10,

        /// <summary>
        /// Represents a flag to reset the WirelessHART data.
        /// </summary>
        WirelessHartData = 0x20,

        /// <summary>
        /// Default factory reset, i.e. tag configuration, trend data and nameplate.
        /// </summary>
        Default = 0x7,

        /// <summary>
        /// Equals TagConfig, TrendData, Nameplate and WirelessHartData (0x01|0x02|0x04|0x20 =
        /// 0x27); Password and Calibration are not included. Unlike CoMoDfuDataEraseFlag, TagConfig
        /// is 0x01 and Nameplate is 0x04, so values must not be copied between the two enums.
        /// </summary>
        All = 0x27
    }
}
