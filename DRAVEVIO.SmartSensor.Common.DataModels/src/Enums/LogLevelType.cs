namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Class LogLevelType.
    /// </summary>
    public enum LogLevelType
    {
        /// <summary>
        /// The undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// The error
        /// </summary>
        Error = 1,
        /// <summary>
        /// The warning
        /// </summary>
        Warning = 2,
        /// <summary>
        /// The information
        /// </summary>
        Info = 3,
        /// <summary>
        /// The debug
        /// </summary>
        Debug = 4
    }
}
