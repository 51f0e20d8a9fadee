/*
 * TurnOffProcessor calls OnDeviceTurnedOff once the turn-off request has completed.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners
{
    public interface ITurnOffListener : IHandHeldProcessorListener
    {
        void OnDeviceTurnedOff();
    }
}
