/*
 * Repeats a callback on a thread-pool timer, first after one interval and then every interval. It
 * stops when the callback returns false or Cancel is called; both set the flag and dispose the
 * timer.
 */
using System;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class TimerUtils
    {
        /// <summary>
        /// Calls the callback every interval while it returns true, until cancelled.
        /// </summary>
        public static Timer StartTimer(TimeSpan interval, Func<bool> callback) => new Timer(interval, callback);
    }

    public class Timer
    {
        private readonly System.Threading.Timer _timer;
        private bool _cancelled;

        public Timer(TimeSpan interval, Func<bool> callback)
        {
            _timer = new System.Threading.Timer(_ =>
            {
                // A tick already queued when Cancel ran sees the flag and skips the callback.
                if (!_cancelled && !callback())
                    Cancel();
            }, null, interval, interval);
        }

        public void Cancel()
        {
            _cancelled = true;
            _timer.Dispose();
        }
    }
}
