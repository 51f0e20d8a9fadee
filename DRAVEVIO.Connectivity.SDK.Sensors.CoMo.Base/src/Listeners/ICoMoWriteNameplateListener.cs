/*
 * Listener told when a nameplate write succeeds.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface ICoMoWriteNameplateListener : ICoMoProcessorListener
    {
        void OnNameplateWriteSuccess();
    }
}
