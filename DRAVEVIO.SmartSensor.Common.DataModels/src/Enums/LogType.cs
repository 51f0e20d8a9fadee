namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Class LogType.
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// The undefined
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// The backend
        /// </summary>
        Backend,

        /// <summary>
        /// The client
        /// </summary>
        Client = 4,

        /// <summary>
        /// The worker
        /// </summary>
        Worker,

        /// <summary>
        /// The database
        /// </summary>
        Database,

        /// <summary>
        /// The application
        /// </summary>
        App,

        /// <summary>
        /// The portal
        /// </summary>
        Portal,

        /// <summary>
        /// The gateway
        /// </summary>
        Gateway,

        /// <summary>
        /// The ability
        /// </summary>
        Ability,

        /// <summary>
        /// The service i SPI
        /// </summary>
        ServIS,

        /// <summary>
        /// The sensor errors
        /// </summary>
        SensorError
    }
}
