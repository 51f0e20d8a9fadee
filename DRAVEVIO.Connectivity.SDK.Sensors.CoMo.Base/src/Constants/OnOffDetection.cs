/*
 * Constants bounding on/off checks: at least 150 seconds apart, and at most 24 checks.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    public static class OnOffDetection
    {
        public const int MinimumOnOffCheckIntervalSeconds = 150;
        public const int MaximumOnOffCheckCount = 24;
    }
}
