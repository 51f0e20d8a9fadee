/*
 * ExecuteAsync resets the per-run state and subscribes to the connection manager's disconnect,
 * failure and timeout events for the length of the run. It then awaits the derived
 * ExecuteJobAsync, which calls BeginAsync, then ExecuteCommandAsync for each step, then EndAsync.
 * The _ended completion source is the shared end flag: IsEnded reads it, commands and callbacks
 * check it, and only the first EndAsync sets it. Cancellation flows from CancelAsync through
 * _cancellation into each command's linked token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common
{
    /// <summary>
    /// Runs a job's SDK commands on one device: connects in BeginAsync, passes the flow events on
    /// as status text, ends once (on success, device error, failure, disconnect or timeout),
    /// closes the connection when asked and reports the end through OnEnd.
    /// </summary>
    public abstract class SdkJobBase<TParameter, TCallback> : ISdkJob<TParameter, TCallback>, IFlowEventListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        /// <summary>
        /// Bounds the scanner's own timeout and the token ScanForDeviceAsync cancels early on a
        /// match.
        /// </summary>
        private static readonly TimeSpan ScanTimeout = TimeSpan.FromSeconds(10);

        private CancellationTokenSource _cancellation;
        /// <summary>
        /// Completed with the success flag by the first EndAsync. It is null before the first run,
        /// which IsEnded counts as ended.
        /// </summary>
        private TaskCompletionSource<bool> _ended;
        /// <summary>
        /// Holds the last message shown, so EndAsync does not show the same failure text a second
        /// time.
        /// </summary>
        private string _shownMessage;

        protected SdkJobBase(ILocalization localization, IPopupManager popup)
        {
            Localization = localization;
            Popup = popup;
        }

        /// <summary>
        /// Default makes EndAsync call OnEnd. Never ends the job without reporting, leaving that to
        /// the caller.
        /// </summary>
        public enum DispatchEndEvent
        {
            Default,
            Never
        }

        protected TParameter Parameter { get; private set; }

        protected TCallback Callback { get; private set; }

        protected ILocalization Localization { get; }

        protected IPopupManager Popup { get; }

        protected Device Device { get; private set; }

        /// <summary>
        /// True before any run and after the end. It keeps commands, status events and connection
        /// steps from running once the job is over.
        /// </summary>
        protected bool IsEnded => _ended?.Task.IsCompleted ?? true;

        public async Task ExecuteAsync(TParameter parameter, TCallback callback = default)
        {
            Parameter = parameter;
            Callback = callback;
            Device = null;
            _shownMessage = null;
            // RunContinuationsAsynchronously keeps code awaiting the end from running inline
            // inside TrySetResult. EndAsync calls TrySetResult before it closes the connection and
            // shows messages.
            _ended = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            _cancellation = new CancellationTokenSource();
            var connections = ConnectivityCoreSdk.ConnectionManager;
            // Handlers are attached per run and removed in finally, so the instance stops reacting
            // to connection events once ExecuteAsync returns.
            connections.DeviceDisconnected += OnDisconnected;
            connections.DeviceConnectionFailed += OnConnectionFailed;
            connections.ConnectionTimeout += OnTimeout;
            try
            {
                await ExecuteJobAsync(parameter, callback);
                // A device error ends the job from its listener; give that end time to finish.
                if (await Task.WhenAny(_ended.Task, Task.Delay(TimeSpan.FromSeconds(5))) != _ended.Task)
                    await EndAsync(false, Localization.GetString("Text_CommunicatingError"));
            }
            catch (Exception ex)
            {
                OnFail(ex);
                // OnFail ends the job through EndAsync. For a cancellation requested through
                // CancelAsync, it leaves the end to CancelAsync's own EndAsync call. Either way,
                // the run waits here for that end.
                await _ended.Task;
            }
            finally
            {
                connections.DeviceDisconnected -= OnDisconnected;
                connections.DeviceConnectionFailed -= OnConnectionFailed;
                connections.ConnectionTimeout -= OnTimeout;
            }
        }

        public async Task CancelAsync()
        {
            // Cancels running commands first, then ends without a popup. If the job already ended,
            // or never ran, EndAsync returns at once.
            _cancellation?.Cancel();
            await EndAsync(false, null, skipWarningMessage: true);
        }

        /// <summary>
        /// Virtual so a job can find the device another way; a null result makes BeginAsync scan
        /// for it.
        /// </summary>
        public virtual Device GetDevice(string deviceId) => ConnectivityCoreSdk.Scanner.GetDevice(deviceId);

        protected abstract Task ExecuteJobAsync(TParameter parameter, TCallback callback = default);

        protected async Task<bool> BeginAsync(string deviceId)
        {
            // A device the scanner already knows is used directly. Otherwise a scan of up to ten
            // seconds looks for one whose Name equals deviceId.
            Device = GetDevice(deviceId) ?? await ScanForDeviceAsync(deviceId);
            if (Device == null)
            {
                await EndAsync(false, Localization.GetString("Text_SensorNotFound"));
                return false;
            }
            // IsEnded is checked again because a cancel may have ended the job during the scan.
            return !IsEnded && await OpenConnectionAsync();
        }

        protected virtual async Task<bool> OpenConnectionAsync(bool? pairWithDevice = null)
        {
            try
            {
                await ConnectivityCoreSdk.ConnectionManager.GetConnectionAsync(Device);
                // A connection event handler may end the job while connecting, so success also
                // requires the job to still be running.
                return !IsEnded;
            }
            catch (Exception ex)
            {
                // Any connection error ends the job with the communication error text, unless it
                // is a requested cancellation.
                OnFail(ex);
                return false;
            }
        }

        protected virtual async Task<bool> CloseConnectionAsync()
        {
            // Without a device nothing was opened, and false tells the caller that nothing was
            // closed.
            if (Device == null)
                return false;
            await ConnectivityCoreSdk.ConnectionManager.CloseConnectionAsync(Device);
            return true;
        }

        protected async Task<TOutput> ExecuteCommandAsync<TDeviceType, TListener, TInput, TOutput>(
            DeviceCommandBase<TDeviceType, TListener, TInput, TOutput> command, FlowEventType flowEvent = null, TListener listener = default,
            TInput customData = default, CancellationToken cancellationToken = default)
            where TDeviceType : DeviceType
            where TListener : IDeviceCommandListener
        {
            // After the end, commands return default(TOutput) (null, zero or false) without
            // touching the device, so callers should check IsEnded before using the result.
            if (IsEnded)
                return default;
            if (flowEvent != null)
                OnEvent(flowEvent);
            // The linked token cancels the command on CancelAsync or on the caller's own token.
            // Disposing it after the await detaches it from both.
            using (var linked = CancellationTokenSource.CreateLinkedTokenSource(_cancellation.Token, cancellationToken))
            {
                return await command.ExecuteAsync(Device, listener, customData, linked.Token);
            }
        }

        /// <summary>
        /// Ends the job once: closes the connection unless the caller keeps it, shows a failure
        /// message that was not shown yet and reports the end unless told never to.
        /// </summary>
        protected async Task EndAsync(bool isSuccessful = true, string message = null, bool skipWarningMessage = false,
            DispatchEndEvent dispatchEndEvent = DispatchEndEvent.Default)
        {
            // TrySetResult admits only one caller even when callbacks overlap; every later call
            // returns here.
            if (IsEnded || !_ended.TrySetResult(isSuccessful))
                return;
            // A failed job always closes the connection. A successful one keeps it only when the
            // parameter sets AutoConnectionClose to false; a null parameter closes it.
            if (Parameter?.AutoConnectionClose != false || !isSuccessful)
                await CloseConnectionAsync();
            // Nothing is shown for a success, a skip request, an empty message, or a message equal
            // to the one shown last.
            if (!isSuccessful && !skipWarningMessage && !string.IsNullOrEmpty(message) && message != _shownMessage)
                await ShowMessageAsync(message);
            if (dispatchEndEvent == DispatchEndEvent.Default)
                OnEnd(Device, isSuccessful, message);
        }

        protected async Task ShowMessageAsync(string message)
        {
            // Recorded even when popups are off, so EndAsync still treats the text as already
            // shown.
            _shownMessage = message;
            // A ShowPopups value of null or true shows the popup. Only an explicit false, or no
            // popup manager, suppresses it.
            if (Parameter?.ShowPopups != false && Popup != null)
                await Popup.ShowMessageAsync(message);
        }

        protected async Task ShowMessageAsync(string title, string message)
        {
            // Only the message text is recorded, so EndAsync's repeat check ignores the title.
            _shownMessage = message;
            if (Parameter?.ShowPopups != false && Popup != null)
                await Popup.ShowMessageAsync(title, message);
        }

        /// <summary>
        /// Receives translated status text from OnEvent; the base does nothing with it.
        /// </summary>
        protected virtual void OnStatusChanged(Device device, string status)
        {
        }

        /// <summary>
        /// Called at most once per run, from EndAsync, unless DispatchEndEvent.Never is passed.
        /// Device is null when no device was found.
        /// </summary>
        protected virtual void OnEnd(Device device, bool isSuccessful, string message)
        {
        }

        public virtual void OnDeviceDisconnected(Device device)
        {
            // Not awaited: the end runs without the caller waiting. The text is shown only if
            // nothing ended the job first.
            _ = EndAsync(false, Localization.GetString("Text_SensorDisconnected"));
        }

        public virtual void OnDeviceConnectionFailed(Device device)
        {
            _ = EndAsync(false, Localization.GetString("Text_ConnectionFailed"));
        }

        protected virtual void OnConnectionTimeout()
        {
            _ = EndAsync(false, Localization.GetString("Text_ConnectionTimeout"));
        }

        public virtual void OnFail(Exception exception)
        {
            // A cancellation requested through CancelAsync is not treated as a failure, since
            // CancelAsync ends the job itself. Any other exception ends the job with the
            // communication error text.
            if (exception is OperationCanceledException && _cancellation.IsCancellationRequested)
                return;
            _ = EndAsync(false, Localization.GetString("Text_CommunicatingError"));
        }

        public virtual void OnEvent(FlowEventType eventType, object data = null)
        {
            // The translator is resolved by the sensor type key. With no key, or a null
            // translation, no status is raised.
            var key = Parameter?.SensorInfo?.SensorTypeKey;
            var translator = key == null ? null : DependencyManager.ResolveKeyed<EventTranslatorBase>(key);
            var status = translator?.Translate(eventType, data);
            if (status != null)
                OnStatusChanged(Device, status);
        }

        public virtual void OnStepFail(string stepKey, Exception exception)
        {
            // Step failures take the same path as command failures, so the step key does not
            // change the message.
            OnFail(exception);
        }

        private async Task<Device> ScanForDeviceAsync(string deviceId)
        {
            using (var scan = new CancellationTokenSource(ScanTimeout))
            {
                Device found = null;
                // The callback runs for each device change. A matching device is kept and the
                // token cancelled to stop the scan early.
                await ConnectivityCoreSdk.Scanner.ScanAsync((device, change) =>
                {
                    if (device.Name == deviceId)
                    {
                        found = device;
                        scan.Cancel();
                    }
                }, ScanTimeout, scan.Token);
                // Null when nothing matched before the timeout.
                return found;
            }
        }

        private void OnDisconnected(Device device)
        {
            // Events for other devices, or arriving after the end, are dropped here, so the
            // virtual handlers only see this job's device while it runs.
            if (device == Device && !IsEnded)
                OnDeviceDisconnected(device);
        }

        private void OnConnectionFailed(Device device)
        {
            if (device == Device && !IsEnded)
                OnDeviceConnectionFailed(device);
        }

        private void OnTimeout(Device device)
        {
            if (device == Device && !IsEnded)
                OnConnectionTimeout();
        }
    }
}
