using System;
using System.Threading;
using DRAVEVIO.SmartSensor.Apps.Droid;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;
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

        public static void Start() => _ = _started.Value;

        /// <summary>
        /// The page the start opened, whatever later tests did.
        /// </summary>
        public static Page FirstPage => _started.Value;
    }
}
