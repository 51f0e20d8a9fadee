/*
 * Adds no members to IHandHeldProcessorListener; its type alone distinguishes it.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners
{
    public interface IReadRTCListener : IHandHeldProcessorListener
    {
    }
}
