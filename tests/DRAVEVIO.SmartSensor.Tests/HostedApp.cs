using System;
using System.Threading;
using DRAVEVIO.SmartSensor.Apps.Droid;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Tests
{
    /// <summary>
    /// Starts the app once as the host's Program does, with its UI loop on a thread of its own, so
    /// work posted to the main thread (the repositories' Modified event) runs.
    /// </summary>
    internal static class HostedApp
    {
        private static readonly Lazy<Page> _started = new Lazy<Page>(() =>
        {
            Page first = null;
            using (var created = new ManualResetEventSlim())
            {
                new Thread(() => MainLoop.Current.Run(() =>
                {
                    new MainActivity().OnCreate();
                    first = Screen.Top;
                    created.Set();
                })) { IsBackground = true }.Start();
                created.Wait();
            }
            return first;
        });

        /// <summary>
        /// Starts the app once, with the host's simulated radio in place (SDK tests may have
        /// installed a scripted one).
        /// </summary>
        public static void Start()
        {
            _ = _started.Value;
            _ = Sdk.SdkTestHost.Radio;
        }

        /// <summary>
        /// Waits up to 10 s for the condition, checked on the UI thread as the screen changes there.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var met = false;
            while (watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                MainLoop.Current.Invoke(() => met = condition());
                if (met)
                    return;
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Back to the Login page with no session and no popup, as a test that signs in needs it.
        /// </summary>
        public static void ShowLogin()
        {
            Start();
            // A sync of the session before ends first: its expired token would end the next one.
            WaitForSync();
            MainLoop.Current.Invoke(() => DependencyManager.Resolve<ISessionStore>().ClearSession());
            MainLoop.Current.Invoke(() => DependencyManager.Resolve<IPopupManager>().HideAllPopupsAsync());
            MainLoop.Current.Invoke(() => DependencyManager.Resolve<INavigationManager>().SetMainPage<ILoginPage>());
        }

        /// <summary>
        /// Waits for a sync that is running to end (it replaces the stored assets and firmware files).
        /// </summary>
        public static void WaitForSync()
        {
            var running = (SemaphoreSlim)typeof(SmartSensor.Logic.Sync.SyncEngine).GetField("_running", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(DependencyManager.Resolve<ISyncEngine>());
            running.Wait();
            running.Release();
        }

        /// <summary>
        /// The page the start opened, whatever later tests did.
        /// </summary>
        public static Page FirstPage => _started.Value;
    }
}
