namespace DRAVEVIO.SmartSensor.Common.Network.Error
{
    /// <summary>
    /// HTTP status codes by value, plus the client's own conditions and the server's error codes.
    /// </summary>
    public enum ApiErrorCode
    {
        Unknown = -3,
        Canceled = -2,
        NetworkError = -1,
        BadRequest = 400,
        Unauthorized = 401,
        Forbidden = 403,
        NotFound = 404,
        RequestTimeout = 408,
        Conflict = 409,
        Gone = 410,
        PreconditionFailed = 412,
        InternalServerError = 500,
        ServiceUnavailable = 503,
        AlreadyAssigned = 1001,
        ValidationError = 1002,
        SensorNotRegistered = 1003,
        SENSOR_ID_DOES_NOT_EXIST = SensorNotRegistered
    }
}
