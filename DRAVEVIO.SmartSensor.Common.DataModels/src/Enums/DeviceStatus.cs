namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Zero is Undefined, so a default or unset status is neither online nor offline.
    /// </summary>
    public enum DeviceStatus
    {
        /// <summary>
        /// undefined value
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// The online
        /// </summary>
        Online = 1,

        /// <summary>
        /// The offline
        /// </summary>
        Offline = 2,

        /// <summary>
        /// The warning
        /// </summary>
        Warning = 3
    }
}
