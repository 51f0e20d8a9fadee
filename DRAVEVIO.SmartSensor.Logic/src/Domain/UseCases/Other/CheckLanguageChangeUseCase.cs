/*
 * Checks a stored "LanguageChanged" flag. When it is set, shows a localized notice whose result
 * callback clears the flag and restarts navigation with the asset list page as the new root.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Other
{
    public class CheckLanguageChangeUseCase : IUseCase<object, bool, object>
    {
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly ILocalStorage _localStorage;

        public CheckLanguageChangeUseCase(INavigationManager navigation, IPopupManager popup, ILocalization localization, ILocalStorage localStorage)
        {
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
            _localStorage = localStorage;
        }

        public async Task<bool> ExecuteAsync(object input = null, object callback = null)
        {
            var isLanguageChanged = _localStorage.GetData<bool>("LanguageChanged");
            if ( isLanguageChanged )
            {
                // The flag is cleared inside the popup callback rather than here, so it stays set
                // until that callback runs.
                await _popup.ShowMessageAsync(_localization.GetString("LanguageHasBeenChanged_Title"), _localization.GetString("LanguageHasBeenChanged_Text"), null, null, (r) =>
                {
                    _localStorage.PutData("LanguageChanged", false);
                    // The asset list opened after a language change has sync disabled.
                    _navigation.GoPageAsRootAsync<IAssetListPage>(new AssetListViewModel.Parameters { IsSyncEnabled = false }, null);
                });

                // True reports that the notice was shown; false means the flag was not set and
                // nothing else happened.
                return true;
            }

            return false;
        }

        public void Stop()
        {
        }
    }
}
