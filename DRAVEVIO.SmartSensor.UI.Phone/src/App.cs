using DRAVEVIO.SmartSensor.Logic;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone
{
    /// <summary>
    /// The Xamarin.Forms application; the platform head creates it and forwards its lifecycle.
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// The platform's context (the Android activity), kept for services that need it.
        /// </summary>
        public object Context { get; }

        public bool NotificationReceived { get; }

        public App(object context, bool notificationReceived)
        {
            Context = context;
            NotificationReceived = notificationReceived;
            AppLogic.Current.Start();
        }

        public void OnDestroy()
        {
            AppLogic.Current.OnSaveData();
        }
    }
}
