namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    /// <summary>
    /// Layout of a CoMo's manufacturer-specific advertisement data: company id (2 bytes), hardware
    /// variant, profile (low 4 bits), battery mode (bits 2-3).
    /// </summary>
    internal static class Advertisement
    {
        public const int HardwareVariantIndex = 2;
        public const int ManufacturerDataMinimumLength = 5;

        public const byte StandardPerformanceVariant = 0x01;
        public const byte HighPerformanceVariant = 0x02;
        public const byte WirelessHartVariant = 0x03;

        public static string GetHardwareType(byte variant)
        {
            return variant == StandardPerformanceVariant ? "StandardPerformance" : variant == HighPerformanceVariant ? "HighPerformance" : null;
        }
    }
}
