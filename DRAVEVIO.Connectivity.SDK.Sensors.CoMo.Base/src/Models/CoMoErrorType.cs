namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Represents the various types of errors that can occur during communication.
    /// </summary>
    public enum CoMoErrorType
    {
        /// <summary>
        /// Indicates an error due to an invalid request.
        /// </summary>
        InvalidRequest,

        /// <summary>
        /// Indicates an error due to an invalid response.
        /// </summary>
        InvalidResponse,

        /// <summary>
        /// Indicates an error due to a mismatch in packet size.
        /// </summary>
        PacketSizeConflict,

        /// <summary>
        /// Indicates an error due to a sequence mismatch.
        /// </summary>
        SequenceMismatch,

        /// <summary>
        /// Indicates an error in the response.
        /// </summary>
        ResponseError,

        /// <summary>
        /// Indicates that a requested feature is not supported.
        /// </summary>
        FeatureNotSupported,

        /// <summary>
        /// Indicates that the firmware version could not be read.
        /// </summary>
        FirmwareVersionCouldNotBeRead,

        /// <summary>
        /// Indicates a mismatch in the checksum.
        /// </summary>
        ChecksumMismatch,

        /// <summary>
        /// Denotes an authorization-related error.
        /// </summary>
        Auth,

        // The names the app reads some types under.
        ConnectivityCoMoSdkError = ResponseError,
        PortError = ResponseError,
        ConnectivityCoMoDeviceAuthenticationFail = Auth,
        NotSupported = FeatureNotSupported,
        CommandNotSupported = FeatureNotSupported,
        ParameterError = InvalidRequest,
        OutOfConfiguration = InvalidRequest,
        InvalidRequestParameters = InvalidRequest,
        EncodingError = ResponseError,
        CommandError = ResponseError
    }
}
