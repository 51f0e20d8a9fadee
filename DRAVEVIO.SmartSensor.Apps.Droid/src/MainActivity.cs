/*
 * Hosts the Xamarin.Forms app. It sets up the UI and platform libraries and crash handlers before
 * building App. App receives a flag for launches from a notification tap. The activity forwards
 * permission results, back presses and new intents to their libraries. It saves data on pause and
 * sends exceptions from three sources to AppLogic.Current.OnCrash.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AISS.XForms.Controls.Droid;
using CarouselView.FormsPlugin.Android;
using GoogleVisionBarCodeScanner.Droid;
using Octane.Xamarin.Forms.VideoPlayer.Android;
using Rg.Plugins.Popup;
using Xamarin.Forms;
using XamarinPlatform = Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms.Android;
using Xamarin.Essentials;
using System.Threading.Tasks;
using Android.Views;
using System.Globalization;
using DRAVEVIO.Connectivity.SDK.Droid;
using DRAVEVIO.SmartSensor.Apps.Droid.Platform;
using DRAVEVIO.SmartSensor.Logic;
using DRAVEVIO.SmartSensor.UI.Phone;

namespace DRAVEVIO.SmartSensor.Apps.Droid
{
    [Activity(
        Theme = "@style/NoActionBarTheme",
        LaunchMode = LaunchMode.SingleTask,
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : XamarinPlatform.FormsApplicationActivity
    {
        public static readonly Xamarin.Forms.Color BarBackgroundColor = Xamarin.Forms.Color.FromHex("636363");

        /// <summary>
        /// The method is async void, so everything before the await runs inside Android's call. The
        /// notification service finishes starting after OnCreate has returned.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // All library Init calls come before LoadApplication, so App and its pages find them
            // ready.
            Forms.Init(this, bundle);
            AISSControls.Init(BarBackgroundColor);
            RendererInitializer.Init();
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            ConnectivitySdk.Init(this);
            CarouselViewRenderer.Init();
            Popup.Init(this);
            Xamarin.Essentials.Platform.Init(this, bundle);
            FormsVideoPlayer.Init();
            // Exception handlers are hooked before LoadApplication, so failures while App is built
            // also reach OnCrash.
            InitThaiCalendarCrashFix();
            RegisterForUnhandledExceptions();
            // The intent is checked before App exists so the flag can reach its constructor. The
            // tap itself is handled only after App is loaded.
            var notificationReceived = RemoteNotification.IsNotificationIntent(this.Intent);
            LoadApplication(new App(this, notificationReceived));
            if (notificationReceived)
                RemoteNotification.HandleTapping(this.Intent);
            await RemoteNotification.StartServiceAsync();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions,
            [GeneratedEnum] Permission[] grantResults)
        {
            // Xamarin.Essentials gets the results so its pending permission requests complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnBackPressed()
        {
            // An open popup gets the back press first, and the base action is passed in as the
            // fallback.
            Popup.SendBackPressed(() => { base.OnBackPressed(); });
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Saves data after the base pause has run.
            AppLogic.Current.OnSaveData();
        }

        protected override void OnResume()
        {
            // Runs before base.OnResume on every resume. Callbacks still registered get null here,
            // even right after AuthCallbackActivity has passed them the redirect URI.
            AuthCallbackActivity.DispatchCallbacks(null);
            base.OnResume();
        }

        protected override void OnDestroy()
        {
            (Xamarin.Forms.Application.Current as App)?.OnDestroy();
            base.OnDestroy();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Because of SingleTask launch mode, notification taps reach a running instance here
            // rather than through OnCreate.
            RemoteNotification.HandleTapping(intent);
        }

        static void InitThaiCalendarCrashFix()
        {
            // Only the exact string th_TH matches. Thai locales with a variant or extension do
            // not.
            if (Java.Util.Locale.Default.ToString() == "th_TH")
            {
                // The calendar is created only for its side effect and is then discarded.
                new ThaiBuddhistCalendar();
            }
        }

        void RegisterForUnhandledExceptions()
        {
            System.AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
            // The three hooks are AppDomain failures, faulted tasks whose exception was never
            // observed, and throwables raised by the Android runtime.
            Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += OnUnhandledExceptionRaiser;
        }

        void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject that is not an Exception reaches OnCrash as null.
            AppLogic.Current.OnCrash(e.ExceptionObject as System.Exception);
        }

        void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            AppLogic.Current.OnCrash(e.Exception);
        }

        void OnUnhandledExceptionRaiser(object sender, Android.Runtime.RaiseThrowableEventArgs e)
        {
            AppLogic.Current.OnCrash(e.Exception);
        }
    }
}
