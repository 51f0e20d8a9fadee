using System;
using System.Threading;
using DRAVEVIO.SmartSensor.Apps.Droid;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;

namespace DRAVEVIO.SmartSensor.Tests.LocalDb
{
    /// <summary>
    /// Starts the app once as the host's Program does, with its UI loop on a thread of its own, so
    /// work posted to the main thread (the repositories' Modified event) runs.
    /// </summary>
    internal static class HostedApp
    {
        private static readonly Lazy<bool> _started = new Lazy<bool>(() =>
        {
            using (var created = new ManualResetEventSlim())
            {
                new Thread(() => MainLoop.Current.Run(() =>
                {
                    new MainActivity().OnCreate();
                    created.Set();
                })) { IsBackground = true }.Start();
                created.Wait();
            }
            return true;
        });

        public static void Start() => _ = _started.Value;
    }
}
