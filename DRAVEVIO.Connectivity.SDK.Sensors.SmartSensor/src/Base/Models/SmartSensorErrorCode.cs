namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// The error codes a SmartSensor answers with.
    /// </summary>
    public enum SmartSensorErrorCode : byte
    {
        NoError = 0x00,
        UnknownRequest = 0x01,
        InvalidValue = 0x02,
        Busy = 0x03,
        NotAuthenticated = 0x04,
        WrongPasskey = 0x05,
        DataNotAvailable = 0x06,
        NoNameplateSet = 0x07,
        CrcMismatch = 0x08
    }
}
