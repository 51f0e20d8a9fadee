// Android host stand-in: push notifications. None arrive on this machine.
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public static class RemoteNotification
    {
        public static bool IsNotificationIntent(object intent) => false;

        public static void HandleTapping(object intent)
        {
        }

        public static Task StartServiceAsync() => Task.CompletedTask;
    }
}
