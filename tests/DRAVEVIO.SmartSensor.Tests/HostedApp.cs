using System;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Apps.Droid;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using Xamarin.Forms;
using Xunit;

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
            DependencyManager.Resolve<ISyncEngine>().SetSyncEngineCallback(Syncs);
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
        /// How long a test waits for a state: long enough for a machine that other programs keep busy.
        /// </summary>
        public static readonly TimeSpan Limit = TimeSpan.FromMinutes(2);

        private static readonly SyncCounter Syncs = new SyncCounter();

        /// <summary>
        /// A test's own listener of the sync engine, which tells it besides the count kept here.
        /// </summary>
        public static ISyncEngineCallback SyncListener { get; set; }

        /// <summary>
        /// Waits up to the limit for the condition, checked on the UI thread as the screen changes there.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var met = false;
            while (watch.Elapsed < Limit)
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
            // A sync of the session before ends first: its calls without a token would end the next one.
            WaitForSync();
            MainLoop.Current.Invoke(() => DependencyManager.Resolve<ISessionStore>().ClearSession());
            MainLoop.Current.Invoke(() => DependencyManager.Resolve<IPopupManager>().HideAllPopupsAsync());
            MainLoop.Current.Invoke(() => DependencyManager.Resolve<INavigationManager>().SetMainPage<ILoginPage>());
        }

        /// <summary>
        /// Runs the steps that start a sync (a sign-in opens the asset list, which starts one) and waits
        /// for it to end, so that it neither replaces what the test stores next nor outlives the session.
        /// </summary>
        public static void WithSync(Action startSync)
        {
            WaitForSync();
            var started = Syncs.Started;
            startSync();
            WaitFor(() => Syncs.Started > started && Syncs.Ended);
            Assert.True(Syncs.Started > started && Syncs.Ended, "no sync ended");
        }

        /// <summary>
        /// Waits for a sync that is running to end (it replaces the stored assets and firmware files).
        /// </summary>
        public static void WaitForSync()
        {
            var running = (SemaphoreSlim)typeof(SmartSensor.Logic.Sync.SyncEngine).GetField("_running", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(DependencyManager.Resolve<ISyncEngine>());
            Assert.True(running.Wait(Limit), "the sync did not end");
            running.Release();
            WaitFor(() => Syncs.Ended);
        }

        /// <summary>
        /// The page the start opened, whatever later tests did.
        /// </summary>
        public static Page FirstPage => _started.Value;

        /// <summary>
        /// Counts the syncs that started and that ended (one runs at a time).
        /// </summary>
        private class SyncCounter : ISyncEngineCallback
        {
            private int _started;
            private int _finished;

            public int Started => _started;

            public bool Ended => _finished == _started;

            public Task OnSyncProcessStartAsync()
            {
                Interlocked.Increment(ref _started);
                return SyncListener?.OnSyncProcessStartAsync() ?? Task.CompletedTask;
            }

            public Task OnSyncProcessFinishAsync()
            {
                Interlocked.Increment(ref _finished);
                return SyncListener?.OnSyncProcessFinishAsync() ?? Task.CompletedTask;
            }

            public void OnSyncJobEvent(ChangeLog changeLog, string message, JobStatus status)
                => SyncListener?.OnSyncJobEvent(changeLog, message, status);
        }
    }
}
