/*
 * The MSR ReadNameplate listener type, distinct from the hand-held interface of the same name.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners
{
    public interface IReadNameplateListener : IMSRProcessorListener
    {
    }
}
