namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Represents various error codes that can occur in the CoMo sensor communication.
    /// </summary>
    public enum CoMoErrorCode
    {
        /// <summary>
        /// Indicates that the requested operation is not permitted.
        /// </summary>
        NotPermitted = 1,

        /// <summary>
        /// Indicates that the requested file was not found.
        /// </summary>
        FileNotFound = 2,

        /// <summary>
        /// Denotes an error related to input/output operations.
        /// </summary>
        IOError = 5,

        /// <summary>
        /// Indicates that there is insufficient memory to complete the operation.
        /// </summary>
        OutOfMemory = 12,

        /// <summary>
        /// Indicates that the user is not authenticated to perform the operation.
        /// </summary>
        NotAuthenticated = 13,

        /// <summary>
        /// Indicates that the device is busy and cannot process the request at the moment.
        /// </summary>
        Busy = 16,

        /// <summary>
        /// Indicates that there is no CoMo device available or connected.
        /// </summary>
        NoDevice = 19,

        /// <summary>
        /// Indicates that an invalid operation or parameter was requested.
        /// </summary>
        Invalid = 22,

        /// <summary>
        /// Indicates that the device is operating in a degraded mode, possibly with reduced functionality.
        /// </summary>
        DegradedMode = 60,

        /// <summary>
        /// Indicates that no data is available for the requested operation.
        /// </summary>
        NoData = 61,

        /// <summary>
        /// Denotes an error related to communication with the CoMo device.
        /// </summary>
        Communication = 70,

        /// <summary>
        /// Indicates that the data has been corrupted.
        /// </summary>
        Corrupted = 80,

        /// <summary>
        /// Denotes that operational operation is not supported
        /// </summary>
        OpNotSupported = 95,

        /// <summary>
        /// Denotes that operation timedout
        /// </summary>
        Timeout = 110,

        /// <summary>
        /// Denotes operation in progress
        /// </summary>
        InProgress = 114,

        // Codes the SDK sets itself, and the names the app reads some codes under.
        NoError = 0,
        RetryLater = 11,
        InvalidValue = 34,
        NoNameplateSet = 42,
        Unknown = 255,
        DeviceBusy = Busy,
        DeviceDegradedModeError = DegradedMode,
        ErrorNoRawData = NoData,
        DataNotAvailable = NoData,
        AnotherActionAlreadyPerformed = InProgress
    }
}
