/*
 * Lists the one-byte request codes that SmartSensor processors pass when building requests, such
 * as ReadConfig for RequestAsync or SetTimeZone for write processors.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants
{
    /// <summary>
    /// Request types (frame byte 0); see Frame for the layout and the encoders for the payloads.
    /// </summary>
    internal static class RequestType
    {
        /// <summary>
        /// The codes run without gaps from 0x01 to 0x15, one per operation, so a new code must not
        /// reuse a value that is already taken.
        /// </summary>
        public const byte Authenticate = 0x01;
        public const byte AuthenticateReset = 0x02;
        public const byte ReadFirmware = 0x03;
        public const byte WriteTime = 0x04;
        public const byte SetTimeZone = 0x05;
        public const byte SetPowerSaving = 0x06;
        public const byte ReadConfig = 0x07;
        public const byte WriteConfig = 0x08;
        public const byte FactoryReset = 0x09;
        public const byte SetSpeedSync = 0x0A;
        public const byte ReadDamageReport = 0x0B;
        /// <summary>
        /// The four Firmware codes are consecutive, from FirmwareStart to FirmwareApply.
        /// </summary>
        public const byte FirmwareStart = 0x0C;
        public const byte FirmwareData = 0x0D;
        public const byte FirmwareVerify = 0x0E;
        public const byte FirmwareApply = 0x0F;
        public const byte ReadBattery = 0x10;
        public const byte ReadNameplate = 0x11;
        public const byte WriteNameplate = 0x12;
        public const byte ReadSelfTest = 0x13;
        public const byte ReadTrend = 0x14;
        public const byte ReadTrendOnDemand = 0x15;
    }
}
