// Android host stand-in: does what Android and 006's MainActivity do on a phone, and no more.
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Apps.Droid.Platform;
using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.UI.Phone;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Apps.Droid
{
    public class MainActivity
    {
        public async void OnCreate()
        {
            FormsPlatform.Init();
            DRAVEVIO.Connectivity.SDK.Droid.ConnectivitySdk.Init(this);
            RegisterForUnhandledExceptions();
            var notificationReceived = RemoteNotification.IsNotificationIntent(null);
            LoadApplication(new App(this, notificationReceived));
            if (notificationReceived)
                RemoteNotification.HandleTapping(null);
            await RemoteNotification.StartServiceAsync();
        }

        public void OnBackPressed() => Screen.Do("back");

        public void OnPause()
        {
            Application.Current?.SendSleep();
            AppLogic.Current.OnSaveData();
        }

        public void OnDestroy()
        {
            (Application.Current as App)?.OnDestroy();
        }

        private static void LoadApplication(Application application)
        {
            // Sets the app and starts it at once. On Android, Xamarin.Forms sends the start from
            // the activity's OnStart, after OnCreate has returned.
            Application.Current = application;
            application.SendStart();
        }

        private static void RegisterForUnhandledExceptions()
        {
            AppDomain.CurrentDomain.UnhandledException += (s, e) => AppLogic.Current.OnCrash(e.ExceptionObject as Exception);
            TaskScheduler.UnobservedTaskException += (s, e) => AppLogic.Current.OnCrash(e.Exception);
        }
    }
}
