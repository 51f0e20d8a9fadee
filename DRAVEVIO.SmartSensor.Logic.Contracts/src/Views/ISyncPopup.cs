/*
 * Extends IPopup with calls that finish the sync process and disable auto-hide.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface ISyncPopup : IPopup
    {
        void FinishSyncProcess();

        void DisableAutoHide();
    }
}
