/*
 * Shows and dismisses local notifications, where the identifier string names which notification to
 * dismiss.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface ILocalNotification
    {
        void ShowNotification(string title, string content, string identifier);
        void DismissNotification(string identifier);
    }
}
