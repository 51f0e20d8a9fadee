namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Enum OnDemandCollectionStatus.
    /// </summary>
    public enum OnDemandCollectionStatus
    {
        /// <summary>
        /// The success
        /// </summary>
        CompletedSuccessfully = 0,
        /// <summary>
        /// The sensor not found
        /// </summary>
        SensorNotFound = 1,
        /// <summary>
        /// The wrong passkey
        /// </summary>
        WrongPasskey = 2,
        /// <summary>
        /// The connection fail
        /// </summary>
        ConnectionFailed = 3,
        /// <summary>
        /// The no measurement could be taken successfully
        /// </summary>
        NoMeasurement = 4,

        /// <summary>
        /// The parameters are not valid
        /// </summary>
        InvalidParameters = 5,
        /// <summary>
        /// The degraded mode
        /// </summary>
        DegradedMode = 6,

        /// <summary>
        /// Another on-demand raw data collection is running on the sensor
        /// </summary>
        AnotherOnDemandRawDataCollectionActiveOnSensor = 7,

        /// <summary>
        /// The unspecified error
        /// </summary>
        InternalError = 999
    }
}
