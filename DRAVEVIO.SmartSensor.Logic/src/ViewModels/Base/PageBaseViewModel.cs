/*
 * Base for page view models. The lifecycle hooks log and check the session, but a sub-module skips
 * everything except IsPageActive. OnStart subscribes to session changes and OnStop unsubscribes,
 * so the two must be paired. When login is required and no session exists, a single
 * session-expired message appears. Dismissing it closes every popup and makes the login page the
 * root.
 */
using System.Runtime.CompilerServices;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public class PageBaseViewModel : ViewModelBase, IPageViewModel
    {
        private readonly bool _isSubModule;
        /// <summary>
        /// Stops this page from showing the message twice; the LocalStorage flag covers other
        /// pages.
        /// </summary>
        private bool _sessionExpiredShown;

        protected bool IsAuthenticationRequired { get; set; } = true;

        protected bool IsPageActive { get; private set; }

        public PageBaseViewModel(bool isSubModule = false, bool isLoginRequired = true)
        {
            _isSubModule = isSubModule;
            // Overrides the initializer's true, so isLoginRequired decides.
            IsAuthenticationRequired = isLoginRequired;
        }   

        public virtual void OnCreate(object navigationData)
        {
            if (_isSubModule) return;

            Logger.Log("Page OnCreate", LogLevel.Debug, GetType().Name, nameof(OnCreate));
            CheckSessionValid();
        }
        
        public virtual void OnStart()
        {
            // Set before the sub-module check, so modules track activity as well.
            IsPageActive = true;
            if (_isSubModule) return;

            Logger.Log("Page OnStart", LogLevel.Debug, GetType().Name, nameof(OnStart));
            CheckSessionValid();
            // Each OnStart adds a handler, so a second OnStart without OnStop would handle each
            // change twice.
            SessionStore.OnSessionChanged += OnSessionChanged;
        }

        public virtual void OnResume()
        {
            if (_isSubModule) return;

            Logger.Log("Page OnResume", LogLevel.Debug, GetType().Name, nameof(OnResume));
        }

        public virtual void OnPause()
        {
            if (_isSubModule) return;

            Logger.Log("Page OnPause", LogLevel.Debug, GetType().Name, nameof(OnPause));
        }

        public virtual void OnStop()
        {
            IsPageActive = false;
            if (_isSubModule) return;

            Logger.Log("Page OnStop", LogLevel.Debug, GetType().Name, nameof(OnStop));
            SessionStore.OnSessionChanged -= OnSessionChanged;
        }

        public virtual void OnDestroy()
        {
            if (_isSubModule) return;

            Logger.Log("Page OnDestroy", LogLevel.Debug, GetType().Name, nameof(OnDestroy));
        }

        public virtual async void OnBackRequested()
        {
            if (_isSubModule) return;

            Logger.Log("Page OnBackRequested", LogLevel.Debug, GetType().Name, nameof(OnBackRequested));
            await Navigation.GoBackAsync();
        }

        private void CheckSessionValid()
        {
            // A missing session at create or start takes the same path as a session-changed event
            // with null.
            if (IsAuthenticationRequired && SessionStore.AuthSession == null) 
            {
                OnSessionChanged(null);
            }
        }
        
        private async void OnSessionChanged(LoginResponse session)
        {
            if (IsAuthenticationRequired && session == null)
            {
                // The "SessionExpired" flag is set here but never cleared in this class. Once it
                // is set, these pages show no further session-expired message.
                bool sessionExpiredShownInAnotherPage = LocalStorage.GetData<bool>("SessionExpired");
                if (!sessionExpiredShownInAnotherPage && !_sessionExpiredShown)
                {
                    _sessionExpiredShown = true;
                    LocalStorage.PutData("SessionExpired", true);
                    // When the message is dismissed, OnSessionInvalid runs.
                    await Popup.ShowMessageAsync(Localization.GetString("SessionExpired_Title"), Localization.GetString("SessionExpired_Message"), null, null, r => OnSessionInvalid(), true, true);
                }
            }
        }

        /// <summary>
        /// Closes all popups first, then replaces the navigation stack with the login page.
        /// </summary>
        public virtual async void OnSessionInvalid()
        {
            await Popup.HideAllPopupsAsync();
            await Navigation.GoPageAsRootAsync<ILoginPage>();
        }
    }
}
