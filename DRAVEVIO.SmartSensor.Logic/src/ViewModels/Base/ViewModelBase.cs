/*
 * Root of the view models. It holds observable property storage, a Commands dictionary keyed by
 * name, and the service dependencies, none of which this class assigns. The CreateCommand
 * overloads derive a key from the method name and can wrap the action so that each run sends an
 * analytics event first. The result is stored as a RelayCommand under that key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using AISS.XForms.Controls.Mvvm;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public class ViewModelBase : ObservableDictionary
    {
        public ViewModelBase()
        {
            Commands = new XamlSafeDictionary<string, ICommand>();
        }

        /// <summary>
        /// Bindings look commands up by key; CmdContinue, for example, is stored as "Continue".
        /// </summary>
        public IDictionary<string, ICommand> Commands { get; }

        #region Dependencies

        protected INavigationManager Navigation { get; set; }

        protected IPopupManager Popup { get; set; }

        protected IApiInvoker ApiInvoker { get; set; }

        protected ILocalStorage LocalStorage { get; set; }

        protected ISessionStore SessionStore { get; set; }

        protected ILocalization Localization { get; set; }

        protected ISyncEngine SyncEngine { get; set; }

        protected IConnectivityManager Connectivity { get; set; }

        protected IAppLogger Logger { get; set; }

        protected IAuthenticationService AuthenticationService { get; set; }

        protected ICrashAnalytics Analytics { get; set; }

        #endregion

        #region Command Creation

        protected void CreateCommand(Action execute, Func<bool> canExecute = null, bool doNotLock = false, bool trackEvent = true, [CallerFilePath] string fileType = null)
        {
            // The key comes from the delegate's method name. A lambda's name does not start with
            // Cmd and would throw, so pass a named Cmd method.
            var key = GetCommandKey(execute.Method.Name);
            var instrumentedExecute = trackEvent ? GetInstrumentedExecute(key, execute, fileType) : execute;
            // An existing key is overwritten; CmdSave and CmdSaveAsync both map to "Save", and the
            // later one wins.
            Commands[key] = new RelayCommand(instrumentedExecute, canExecute, doNotLock);
        }

        protected void CreateCommand<T>(Action<T> execute, Func<T, bool> canExecute = null, bool doNotLock = false, bool trackEvent = true, [CallerFilePath] string fileType = null)
        {
            var key = GetCommandKey(execute.Method.Name);
            var instrumentedExecute = trackEvent ? GetInstrumentedExecute(key, execute, fileType) : execute;
            Commands[key] = new RelayCommand<T>(instrumentedExecute, canExecute, doNotLock);
        }

        protected void CreateCommand(Func<Task> execute, Func<bool> canExecute = null, bool doNotLock = false, bool trackEvent = true, [CallerFilePath] string fileType = null)
        {
            var key = GetCommandKey(execute.Method.Name);
            var instrumentedExecute = trackEvent ? GetInstrumentedExecute(key, execute, fileType) : execute;
            Commands[key] = new RelayCommand(instrumentedExecute, canExecute, doNotLock);
        }

        protected void CreateCommand<T>(Func<T, Task> execute, Func<T, bool> canExecute = null, bool doNotLock = false, bool trackEvent = true, [CallerFilePath] string fileType = null)
        {
            var key = GetCommandKey(execute.Method.Name);
            var instrumentedExecute = trackEvent ? GetInstrumentedExecute(key, execute, fileType) : execute;
            Commands[key] = new RelayCommand<T>(instrumentedExecute, canExecute, doNotLock);
        }
        
        #endregion
        
        #region Command Inscrumentation
        private Action GetInstrumentedExecute(string key, Action execute, string callerFilePath)
        {
            return () =>
            {
                // The event is tracked before the action runs, so it is sent even if the action
                // throws.
                TrackEvent(key, callerFilePath);
                execute();
            };
        }

        private Action<T> GetInstrumentedExecute<T>(string key, Action<T> execute, string callerFilePath)
        {
            return arg =>
            {
                TrackEvent(key, callerFilePath);
                execute(arg);
            };
        }

        private Func<Task> GetInstrumentedExecute(string key, Func<Task> execute, string callerFilePath)
        {
            return () =>
            {
                TrackEvent(key, callerFilePath);
                // The task is returned unawaited, so tracking does not wait for the action to
                // finish.
                return execute();
            };
        }

        private Func<T, Task> GetInstrumentedExecute<T>(string key, Func<T, Task> execute, string callerFilePath)
        {
            return arg =>
            {
                TrackEvent(key, callerFilePath);
                return execute(arg);
            };
        }

        private void TrackEvent(string key, string callerFilePath)
        {
            // Only the file name is sent; for example, ".../LaserWarningViewModel.cs" becomes
            // "LaserWarningViewModel". With no Analytics set, nothing is tracked.
            var trackingExtraData = !string.IsNullOrEmpty(callerFilePath) ? new Dictionary<string, string> { { "CallerFile", Path.GetFileNameWithoutExtension(callerFilePath) } } : null;
            Analytics?.TrackEvent(key, trackingExtraData);
        }

        private string GetCommandKey(string methodName)
        {
            const string command = "Cmd";

            // A name equal to "Cmd" fails the length check, while "CmdContinue" passes.
            if (methodName is null || methodName.Length <= command.Length || !methodName.StartsWith(command))
                throw new NotSupportedException("Command method name should start with Cmd");

            // Remove "Cmd"
            var cmdIndex = methodName.IndexOf(command);
            // StartsWith has already held, so the index is 0 and only the prefix is removed.
            methodName = methodName.Remove(cmdIndex, command.Length);

            // Remove "Async"
            var asyncIndex = methodName.LastIndexOf("Async");
            // "Async" is dropped only as a suffix: "CmdSaveAsync" becomes "Save" and
            // "CmdAsyncLoad" stays "AsyncLoad". "CmdAsync" ends as an empty key.
            if (asyncIndex >= 0 && asyncIndex == (methodName.Length - "Async".Length))
                methodName = methodName.Remove(asyncIndex, "Async".Length);

            return methodName;
        }

        #endregion
    }
}
