namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Represents various login event types that can occur within the system.
    /// </summary>
    public enum LoginEventType
    {
        /// <summary>
        /// Denotes an event for user login.
        /// </summary>
        UserLogin = 0x01,

        /// <summary>
        /// Denotes an event for changing a password.
        /// </summary>
        PasswordChange = 0x02,

        /// <summary>
        /// Denotes an event for access key request.
        /// </summary>
        AccessKeyRequest = 0x03,

        /// <summary>
        /// Denotes an event for changing BLE pairing mode.
        /// </summary>
        BLEPairingModeChange = 0x04,

        /// <summary>
        /// Denotes an event for tag configuration change.
        /// </summary>
        TagConfigChange = 0x05,

        /// <summary>
        /// Denotes an event for nameplate change.
        /// </summary>
        NameplateChange = 0x06,

        /// <summary>
        /// Denotes an event for firmware update.
        /// </summary>
        FirmwareUpdate = 0x07,

        /// <summary>
        /// Denotes an event for reading raw data.
        /// </summary>
        RawDataRead = 0x08,

        /// <summary>
        /// Denotes an event for reading trend data.
        /// </summary>
        TrendDataRead = 0x09,

        /// <summary>
        /// Denotes an event for reading sensor data.
        /// </summary>
        SensorRead = 0x0A
    }
}
