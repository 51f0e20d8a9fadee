// Android host stand-in: push notification registration; none arrive on this machine.
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class RemoteNotificationService : IRemoteNotification
    {
        public void Register(string notificationTag)
        {
        }

        public void Unregister()
        {
        }
    }
}
