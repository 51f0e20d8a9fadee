// Android host stand-in: the console that starts the app and is its screen and touch. Typed lines
// (or a script on standard input) act on the screen; each change of the screen is printed.
using System;
using System.Threading;
using DRAVEVIO.MsrDevice.Stub;
using DRAVEVIO.SmartSensor.Apps.Droid.Host;

namespace DRAVEVIO.SmartSensor.Apps.Droid
{
    public static class Program
    {
        /// <summary>
        /// A scripted line waits until the screen has been still this long.
        /// </summary>
        private static readonly TimeSpan SettleTime = TimeSpan.FromMilliseconds(300);

        /// <summary>
        /// A button that a scripted line taps may take this long to appear.
        /// </summary>
        private static readonly TimeSpan ButtonWaitTime = TimeSpan.FromSeconds(10);

        public static void Main()
        {
            if (Environment.GetEnvironmentVariable(Common.Network.ApiSettings.ApiUrlVariable) == null)
                Environment.SetEnvironmentVariable(Common.Network.ApiSettings.ApiUrlVariable, Cloud.Stub.CloudStub.Start().Url);
            if (Environment.GetEnvironmentVariable(MsrDeviceStub.UrlVariable) == null)
                Environment.SetEnvironmentVariable(MsrDeviceStub.UrlVariable, new MsrDeviceStub().Start());
            var activity = new MainActivity();
            var input = new Thread(() => ReadLines(activity)) { IsBackground = true };
            MainLoop.Current.Run(() =>
            {
                activity.OnCreate();
                input.Start();
            });
        }

        private static void ReadLines(MainActivity activity)
        {
            Console.WriteLine(Screen.Help);
            string shown = null;
            string line;
            do
            {
                shown = WaitForScreen(shown);
                line = Console.ReadLine()?.Trim();
                if (string.IsNullOrEmpty(line))
                    continue;
                var done = true;
                var waitUntil = DateTime.UtcNow + ButtonWaitTime;
                do
                {
                    if (!done)
                        Thread.Sleep(100);
                    MainLoop.Current.Invoke(() =>
                    {
                        if (line == "pause")
                            activity.OnPause();
                        else if (line == "back")
                            activity.OnBackPressed();
                        else if (line != "quit")
                            done = Screen.Do(line);
                    });
                }
                while (!done && (line.StartsWith("tap ") || line.StartsWith("answer ")) && DateTime.UtcNow < waitUntil);
                if (!done)
                    Console.WriteLine($"(nothing on the screen matches \"{line}\")");
            }
            while (line != null && line != "quit");
            MainLoop.Current.Invoke(activity.OnDestroy);
            MainLoop.Current.Quit();
        }

        /// <summary>
        /// Waits until the app has settled, then prints the screen when it changed.
        /// </summary>
        private static string WaitForScreen(string shown)
        {
            string text = null;
            var stillSince = DateTime.UtcNow;
            while (DateTime.UtcNow - stillSince < SettleTime)
            {
                Thread.Sleep(50);
                string now = null;
                MainLoop.Current.Invoke(() => now = Screen.Render());
                if (now != text || MainLoop.Current.IsBusy)
                    stillSince = DateTime.UtcNow;
                text = now;
            }
            if (text != shown)
                Console.Write(text);
            return text;
        }
    }
}
