namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Firmware Properties 
    /// </summary> 
    public enum FirmwarePropertyType
    {
        /// <summary>
        /// Clears the trend data.
        /// </summary>
        ClearTrendData = 1,

        /// <summary>
        /// Clears the cumulative data.
        /// </summary>
        ClearCumulativeData = 2,

        /// <summary>
        /// Clears the tag configuration.
        /// </summary>
        ClearTagConfig = 3,

        /// <summary>
        /// Clears the nameplate data.
        /// </summary>
        ClearNameplateData = 4,

        /// <summary>
        /// Clear flash data 
        /// </summary>
        ClearFlashData = 5,

        /// <summary>
        /// Enables the passkey recovery
        /// </summary>
        EnablePasskeyRecovery = 6
    }
}
