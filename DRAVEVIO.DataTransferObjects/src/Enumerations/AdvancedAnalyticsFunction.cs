/*
 * Lists the analytics functions; with no string converter, JSON carries their implicit values 0 to
 * 3.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum AdvancedAnalyticsFunction
    {
        Misalignment,
        ExtendedMisalignment,
        RMSSpeed,
        GreasingAdvice
    }
}
