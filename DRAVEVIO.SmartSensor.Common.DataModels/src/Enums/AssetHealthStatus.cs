namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Enum AssetHealthStatus
    /// </summary>
    public enum AssetHealthStatus : int
    {
        /// <summary>
        /// The undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// The healthy
        /// </summary>
        Healthy = 1,
        /// <summary>
        /// The weak
        /// </summary>
        Weak = 2,
        /// <summary>
        /// The critical
        /// </summary>
        Critical = 3
    }
}
