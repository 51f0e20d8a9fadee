namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    /// <summary>
    /// Request types (the high 4 bits of the request header) by channel. A request is a 2-byte
    /// header, then its payload: byte 0 = type (bits 4-7), sequence (bits 2-3), end of transfer
    /// (bit 1), write (bit 0); byte 1 = subtype. Answers keep the layout, with bit 0 the error flag.
    /// </summary>
    internal static class RequestType
    {
        // Device configuration channel.
        public const byte Authentication = 2;
        public const byte OperatingMode = 6;
        public const byte SensorProfile = 8;
        public const byte Bootloader = 9;
        public const byte DfuDataErase = 12;
        public const byte FactoryReset = 13;

        // Operational configuration channel.
        public const byte BatteryMatrix = 4;

        // Trend channel.
        public const byte Trend = 0;
        public const byte TrendOnDemand = 1;

        // Raw data channel.
        public const byte SimultaneousRawData = 0;
        public const byte NBAccelerometer = 1;

        // Subtypes of Authentication.
        public const byte Login = 0;
        public const byte ChangePasskey = 1;
    }
}
