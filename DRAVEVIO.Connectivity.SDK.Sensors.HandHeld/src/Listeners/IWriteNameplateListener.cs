/*
 * Callback raised after a nameplate write succeeds; it carries no data.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners
{
    public interface IWriteNameplateListener : IHandHeldProcessorListener
    {
        void OnNameplateWriteSuccess();
    }
}
