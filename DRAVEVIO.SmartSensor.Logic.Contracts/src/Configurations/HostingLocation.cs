/*
 * Names the hosting regions; ICrashAnalytics.Initialize takes one of these values.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Configurations
{
    public enum HostingLocation
    {
        Global,
        China
    }
}
