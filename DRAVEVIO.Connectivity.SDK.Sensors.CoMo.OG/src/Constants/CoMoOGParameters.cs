namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants
{
    /// <summary>
    /// CoMo OG request types (operational configuration channel) and record sizes.
    /// </summary>
    internal static class CoMoOGParameters
    {
        public const byte WirelessHartSettingsRequest = 5;
        public const byte MOScheduleRequest = 6;

        public const int JoinKeySize = 16;
        public const int TagNameSize = 32;
        public const int WirelessHartSettingsSize = 2 + JoinKeySize + TagNameSize + 2;
        public const int MOScheduleSize = 12;
    }
}
