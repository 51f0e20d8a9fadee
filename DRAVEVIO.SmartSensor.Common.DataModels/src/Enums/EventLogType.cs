namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Enum EventLogType
    /// </summary>
    public enum EventLogType
    {
        /// <summary>
        /// All log types
        /// </summary>
        All,
        /// <summary>
        /// Alows to filter by recommendations only
        /// </summary>
        Recommendations,
        /// <summary>
        /// Allows to filter by alarms only
        /// </summary>
        Alarms,
        /// <summary>
        /// Allows to filter by alerts only
        /// </summary>
        Alerts,
        /// <summary>
        /// Comments left by users
        /// </summary>
        Comment,
        /// <summary>
        /// Maintenance event
        /// </summary>
        Maintenance = 8,
        /// <summary>
        /// Diagnostic event.
        /// <see cref="Models.SwitchEvent"/>
        /// </summary>
        Diagnostic
    }
}
