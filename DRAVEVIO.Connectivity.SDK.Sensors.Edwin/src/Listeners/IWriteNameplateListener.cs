/*
 * Callback fired once the nameplate write has finished.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IWriteNameplateListener : IEdwinBaseListener
    {
        void OnNameplateWritten();
    }
}
