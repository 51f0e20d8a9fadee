/*
 * Empty listener type used by TriggerMeasurement in MSRCommands.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners
{
    public interface ITriggerMeasurementListener : IMSRProcessorListener
    {
    }
}
