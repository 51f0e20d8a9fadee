/*
 * Callback fired once the time write has finished.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IWriteTimeListener : IEdwinBaseListener
    {
        void OnTimeWritten();
    }
}
