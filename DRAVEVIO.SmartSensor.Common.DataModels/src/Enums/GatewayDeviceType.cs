namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// There is no zero member, so a default value names no gateway; numbers start at 1.
    /// </summary>
    public enum GatewayDeviceType
    {
        /// <summary>
        /// Cassia X2000 Gateway
        /// </summary>
        Cassia = 1,

        /// <summary>
        /// The aruba
        /// </summary>
        Aruba = 2,

        /// <summary>
        /// The aruba edge
        /// </summary>
        ArubaEdge = 3,

        /// <summary>
        /// The on Prem
        /// </summary>
        OnPremise = 4,

        /// <summary>
        /// The MachSense R
        /// </summary>
        MachSenseR = 5
    }
}
