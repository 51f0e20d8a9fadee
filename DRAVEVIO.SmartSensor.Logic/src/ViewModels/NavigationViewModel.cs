/*
 * Drives the app's side navigation menu. It shows the signed-in user's name and organization and
 * decides whether the product-information entry is visible. Each menu action is bound to a command
 * that opens a page, opens the browser, refreshes configuration or logs out. OnCreate fills the
 * user fields from SessionStore and subscribes to session changes, and OnDestroy removes that
 * subscription, so the two must stay paired or the handler outlives the page. Refreshing passes
 * this view model as the callback to GetConfigDataUseCase, which reports back through
 * OnGetConfigSuccess or OnGetConfigFail.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Other;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Implementing GetConfigDataUseCase.ICallback lets the refresh command hand this instance to
    /// the use case so the result comes back to the two callback methods at the end of the class.
    /// </summary>
    public class NavigationViewModel : PageBaseViewModel, GetConfigDataUseCase.ICallback
    {
        #region Private fields
        private readonly GetConfigDataUseCase _getConfigDataUseCase;
        private readonly CheckLanguageChangeUseCase _checkLanguageChangeUseCase;
        private readonly PackageDropRepository _packageDropRepo;
        private readonly IBrowserService _browserService;
        private readonly IAuthenticationService _authenticationService;
        #endregion

        #region Constructors        
        /// <summary>
        /// Stores the injected services and registers every Cmd method through CreateCommand; these
        /// methods are private, so the registration here is the only way they are reached.
        /// </summary>
        public NavigationViewModel(
            GetConfigDataUseCase getConfigDataUseCase,
            CheckLanguageChangeUseCase checkLanguageChangeUseCase,
            PackageDropRepository packageDropRepository,
            IBrowserService browserService,
            IAuthenticationService authenticationService): base(isSubModule: false)
        {
            _getConfigDataUseCase = getConfigDataUseCase;
            _checkLanguageChangeUseCase = checkLanguageChangeUseCase;
            _packageDropRepo = packageDropRepository;
            _browserService = browserService;
            _authenticationService = authenticationService;

            // Each registration takes the method itself, so adding a menu action means writing a
            // Cmd method and registering it here.
            CreateCommand(CmdAddAssetAsync);
            CreateCommand(CmdRefreshConfigurationAsync);
            CreateCommand(CmdGoAboutAsync);
            CreateCommand(CmdGoTutorialAsync);
            CreateCommand(CmdGoSettingsAsync);
            CreateCommand(CmdGoHelpAsync);
            CreateCommand(CmdGoFaq);
            CreateCommand(CmdGoJoinOrganizationAsync);
            CreateCommand(CmdActivateSensorAsync);
            CreateCommand(CmdGoPlantLocationAsync);
            CreateCommand(CmdQueryProductInfoAsync);
            CreateCommand(CmdUpdateFirmwareAsync);
            CreateCommand(CmdLogoutAsync);
            CreateCommand(CmdGoCommissioningToolsetAsync);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the current users full name
        /// </summary>
        public string UserFullName
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Gets or sets organization name
        /// </summary> 
        public string OrganizationName
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Gets or sets whether Query Product Information menu item should be displayed or not
        /// </summary> 
        public bool IsQueryProductInformationEnabled
        {
            get => Get<bool>();
            set => Set(value);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// User fields are filled once now, and the subscription below refills them whenever the
        /// session changes.
        /// </summary>
        public override void OnCreate(object navigationData)
        {
            InitUserInfos();

            SessionStore.OnSessionChanged += OnSessionChanged;
        }

        public override void OnStart()
        {
        }

        public override void OnStop()
        {

        }

        public override void OnDestroy()
        {
            // Removes the handler added in OnCreate; without it the session store would keep
            // calling this instance after the page is gone.
            SessionStore.OnSessionChanged -= OnSessionChanged;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Handler for OnSessionChanged event
        /// </summary>
        /// <param name="session">Auth session object</param>
        private void OnSessionChanged(LoginResponse session) => InitUserInfos();

        /// <summary>
        /// Initializes user infos
        /// </summary>
        private async void InitUserInfos()
        {
            // With no session the three properties keep whatever values they already had.
            LoginResponse session = SessionStore.AuthSession;
            if (session != null)
            {
                // A name is used when either part is non-empty; with only a first name the result
                // is that name followed by a space, and with both parts empty the e-mail address
                // is shown instead.
                bool hasUserName = !string.IsNullOrEmpty(session.FirstName) || !string.IsNullOrEmpty(session.LastName);
                UserFullName = hasUserName ? session.FirstName + " " + session.LastName : SessionStore.EmailAddress;
                // Users of a private organization get an empty organization name rather than the
                // stored one.
                OrganizationName = !session.IsPrivateOrganization ? session.OrganizationName : string.Empty;
                // The && short-circuits, so the repository is queried only for managed users;
                // everyone else gets false without awaiting it.
                IsQueryProductInformationEnabled = session.IsManagedUser && await _packageDropRepo.IsAppConfigurationEnabledAsync(AppConfigKey.EnableQueryProductInformation);
            }
        }
        #endregion

        #region Commands
        private async Task CmdAddAssetAsync()
        {
            // Opens the sensor scanner in the add-asset scenario, limited to commissionable sensor
            // types; unlike most other actions it leaves the menu open.
            var parameters = new ScanSensorParameters()
            {
                Scenario = ScanSensorScenario.AddAsset,
                FilterBySensorTypes = SensorTypeUtils.GetCommissionableSensorTypes()
            };
            await Navigation.GoPageAsync<ISensorScanPage>(parameters);
        }

        private async Task CmdUpdateFirmwareAsync()
        {
            Navigation.HideNavigationMenu();

            // Without a network only an error message appears, and the scanner is never opened.
            if (Connectivity.IsNetworkAvailable())
            {
                await Popup.ShowMessageAsync(
                    title: Localization.GetString("SensorUpdatePopup_title"),
                    message: Localization.GetString("SensorUpdatePopup_message"),
                    cancelText: Localization.GetString("Button_Cancel"),
                    confirmText: Localization.GetString("Button_OK"),
                    closedCallback: async (DialogResult dialogResult) =>
                    {
                        // Only the confirm button leads to the firmware scan; cancelling just
                        // closes the dialog.
                        if (dialogResult == DialogResult.Ok)
                        {
                            var parameters = new ScanSensorParameters()
                            {
                                Scenario = ScanSensorScenario.UpdateSensorFirmware,
                                FilterBySensorTypes = SensorTypeUtils.GetCommissionableSensorTypes()
                            };
                            await Navigation.GoPageAsync<ISensorScanPage>(parameters);
                        }
                    });
            }
            else
            {
                await Popup.ShowMessageAsync(message: Localization.GetString("Error_NoInternet"));
            }
        }

        /// <summary>
        /// The progress indicator stays visible for as long as the awaited use case runs, and
        /// success or failure is reported separately through the callbacks.
        /// </summary>
        private async Task CmdRefreshConfigurationAsync()
        {
            Navigation.HideNavigationMenu();

            // Show progress
            await Popup.ShowProgressAsync();

            // Get configuration data from backend
            await _getConfigDataUseCase.ExecuteAsync(null, this);

            // Hide progress
            await Popup.HideProgressAsync();
        }

        private async Task CmdGoAboutAsync()
        {
            await Navigation.GoPageAsync<IAboutPage>();
        }

        private async Task CmdGoTutorialAsync()
        {
            await Navigation.GoPageAsync<ITutorialPage>();
        }

        private async Task CmdGoHelpAsync()
        {
            await Navigation.GoPageAsync<IHelpPage>();
        }

        private async Task CmdGoCommissioningToolsetAsync()
        {
            await Navigation.GoPageAsync<ICommissioningToolsetLandingPage>();
        }

        /// <summary>
        /// The only synchronous command; OpenUri returning false means no page was opened, which is
        /// reported as a missing browser.
        /// </summary>
        private void CmdGoFaq()
        {
            Navigation.HideNavigationMenu();

            if (!_browserService.OpenUri("http://vendor.example/sensor/faq"))
            {
                ShowBrowserError();
            }
        }

        private async Task CmdGoSettingsAsync()
        {
            await Navigation.GoPageAsync<ISettingsPage>();
        }

        private async Task CmdGoJoinOrganizationAsync()
        {
            // The flag is passed as navigation data so the join page can tell it was opened from
            // the main menu.
            bool navigateFromMainMenu = true;
            await Navigation.GoPageAsync<IJoinOrganizationPage>(navigateFromMainMenu);
        }

        private async Task CmdActivateSensorAsync()
        {
            await Navigation.GoPageAsync<ISensorActivationQrCodePage>();
        }

        private async Task CmdGoPlantLocationAsync()
        {
            // Plant locations need the network; offline the page is not opened and an error
            // message is shown instead.
            if (Connectivity.IsNetworkAvailable())
                await Navigation.GoPageAsync<IPlantLocationPage>();
            else
                await Popup.ShowMessageAsync(message: Localization.GetString("Error_NoInternet"));
        }

        private async Task CmdQueryProductInfoAsync()
        {
            if (Connectivity.IsNetworkAvailable())
            {
                // The progress indicator is hidden after the permission check whichever way it
                // goes, so a denied camera permission simply ends with nothing opened.
                await Popup.ShowProgressAsync();

                if (await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
                {
                    BarcodeScanParameters barcodeScanParameters = new BarcodeScanParameters()
                    {
                        Title = Localization.GetString("MenuItem_QueryProductInfo"),
                        ScanEndAction = async (qrCode) =>
                        {
                            // The scanned QR text is turned into an asset serial number, which
                            // becomes the navigation data of the product information page.
                            await Navigation.GoPageAsync<IProductInfoPage>(AssetUtils.GetAssetSerialNoFromQr(qrCode));
                        }
                    };

                    await Navigation.GoPageAsync<IBarcodeScanPage>(barcodeScanParameters);
                }

                await Popup.HideProgressAsync();
            }
            else
            {
                await Popup.ShowMessageAsync(message: Localization.GetString("Error_NoInternet"));
            }
        }

        private async Task CmdLogoutAsync()
        {
            Navigation.HideNavigationMenu();

            // The dialog arguments are title, message, cancel text ("No") and confirm text
            // ("Yes"), so DialogResult.Ok below means the user chose Yes.
            await Popup.ShowMessageAsync(Localization.GetString("Text_LogoutTitle"),
                                    Localization.GetString("Text_LogoutMessage"),
                                    Localization.GetString("Button_No"),
                                    Localization.GetString("Button_Yes"),
                async (DialogResult result) =>
                {
                    if (result == DialogResult.Ok)
                    {
                        try
                        {
                            // Order matters: the server logout runs first, the local session is
                            // cleared only if it succeeds, and the login page then becomes the
                            // root page.
                            await _authenticationService.LogoutAsync(SessionStore.OidcToken);
                            SessionStore.ClearSession();
                            await Navigation.GoPageAsRootAsync<ILoginPage>();
                        }
                        catch (NotSupportedException)
                        {
                            ShowBrowserError();
                        }
                    }
                });
        }
        #endregion

        #region GetConfigDataUseCase callback
        /// <summary>
        /// Shows an auto-hiding success message and passes the language-change check, with null
        /// arguments, as the action to run with it.
        /// </summary>
        public async void OnGetConfigSuccess()
        {
            // Notify user
            await Popup.ShowSuccessMessageAndAutoHideAsync(
                Localization.GetString("Text_RefreshConfigurationSuccess"),
                async () => await _checkLanguageChangeUseCase.ExecuteAsync(null, null));
        }
        /// <summary>
        /// The failure message comes straight from the ApiError and is shown without a title.
        /// </summary>
        public async void OnGetConfigFail(ApiError error)
        {
            // Notify user
            await Popup.ShowMessageAndAutoHideAsync(null, error.Message);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Shared by the FAQ and logout commands whenever no browser could be used.
        /// </summary>
        private void ShowBrowserError()
        {
            Popup.ShowMessageAsync(Localization.GetString("Text_Error"), Localization.GetString("Text_NoBrowser"));
        }
        #endregion
    }
}
