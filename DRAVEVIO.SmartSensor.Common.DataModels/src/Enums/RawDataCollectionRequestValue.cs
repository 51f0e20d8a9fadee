namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Status of the request into the database to get the RawData
    /// </summary>
    public enum RawDataCollectionRequestValue : int
    {
        /// <summary>
        /// Zero is Undefined; a request goes from Pending to Completed or Error.
        /// </summary>
        Undefined = 0,
        Pending = 1,
        Completed = 2,
        Error = 3
    }
}
