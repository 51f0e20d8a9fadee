namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Represents the various target components of a sensor.
    /// </summary>
    public enum TargetComponent
    {
        /// <summary>
        /// Denotes the data component of the sensor.
        /// </summary>
        Data = 0x01,

        /// <summary>
        /// Denotes the configuration component of the sensor.
        /// </summary>
        Configuration = 0x02,

        /// <summary>
        /// Denotes the system component of the sensor.
        /// </summary>
        System = 0x03
    }
}
