namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Enum EventClosingReason
    /// </summary>
    public enum EventClosingReason : int
    {
        /// <summary>
        /// The none
        /// </summary>
        None = 0,
        /// <summary>
        /// The dismiss
        /// </summary>
        Dismiss = 1,
        /// <summary>
        /// The false alarm
        /// </summary>
        FalseAlarm = 2,
        /// <summary>
        /// The corrected
        /// </summary>
        Corrected = 3,
        /// <summary>
        /// The automatic
        /// </summary>
        Auto = 4
    }
}
