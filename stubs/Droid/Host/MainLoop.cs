// Android host stand-in: the UI thread's message loop of the phone, on the console's main thread.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Host
{
    public class MainLoop : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private Thread _thread;

        public static new MainLoop Current { get; } = new MainLoop();

        public bool IsOnMainThread => Thread.CurrentThread == _thread;

        /// <summary>
        /// True while the queue holds work, so a scripted line waits for the screen to settle.
        /// </summary>
        public bool IsBusy => _queue.Count > 0;

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsOnMainThread)
                d(state);
            else
                Invoke(() => d(state));
        }

        public void Post(Action action)
        {
            if (!_queue.IsAddingCompleted)
                _queue.Add(action);
        }

        /// <summary>
        /// Runs the action on the main thread and waits for it; exceptions reach the caller.
        /// </summary>
        public void Invoke(Action action)
        {
            if (IsOnMainThread)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                throw error;
        }

        public void Quit() => _queue.CompleteAdding();

        /// <summary>
        /// Runs queued work on the calling thread until Quit.
        /// </summary>
        public void Run(Action first)
        {
            _thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            Post(first);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                action();
            }
        }
    }
}
