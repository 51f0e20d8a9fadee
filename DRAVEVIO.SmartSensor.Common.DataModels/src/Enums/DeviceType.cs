namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Enum DeviceType.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// The type is undefined
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// The mobile
        /// </summary>
        Mobile = 1,

        /// <summary>
        /// The gateway
        /// </summary>
        Gateway = 2
    }
}
