/*
 * Checks the asset's firmware update information and, when an update exists, downloads the
 * firmware through DownloadFirmwareUseCase before opening the firmware update page. The instance
 * passes itself as the download callback: success sets the _downloaded flag, and failure shows the
 * error. OpenAsync reads that flag once the download call has returned. The caller's ICallback is
 * told when the update page returns. When no update is available, only a check the user asked for
 * shows a message.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.ViewModels;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware
{
    /// <summary>
    /// Opens the firmware update page for the asset once its firmware is downloaded; an update
    /// the user did not ask for is confirmed first.
    /// </summary>
    public class ShowFirmwareUpdateUseCase : IUseCase<ShowFirmwareUpdateUseCase.Parameter, ShowFirmwareUpdateUseCase.ICallback>, DownloadFirmwareUseCase.ICallback
    {
        private readonly DownloadFirmwareUseCase _downloadFirmwareUseCase;
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        /// <summary>
        /// Reset before each download and set only by the download success callback, so a success
        /// from an earlier run cannot open the page again.
        /// </summary>
        private bool _downloaded;

        public ShowFirmwareUpdateUseCase(DownloadFirmwareUseCase downloadFirmwareUseCase, INavigationManager navigation, IPopupManager popup, ILocalization localization)
        {
            _downloadFirmwareUseCase = downloadFirmwareUseCase;
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
        }

        public async Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            var update = parameter.Asset.FirmwareUpdate;
            // A null FirmwareUpdate and an UpdateAvailable that is null or false both count as "no
            // update".
            if (update?.UpdateAvailable != true)
            {
                // An automatic check with no update stays silent; only a user request gets the
                // message.
                if (parameter.IsUserDemanded)
                    await _popup.ShowMessageAsync(_localization.GetString("FirmwareUpdate_NoAvailable"));
                return;
            }

            // A user-requested update opens at once. An automatic one first asks in a dialog, and
            // only a Confirm result opens it; any other result does nothing.
            if (parameter.IsUserDemanded)
                await OpenAsync(parameter, callback);
            else
                await _popup.ShowMessageAsync(_localization.GetString("Title_FirmwareUpdate"), _localization.GetString("FirmwareUpdate_Available"),
                    _localization.GetString("Button_Cancel"), _localization.GetString("Button_OK"), async result =>
                    {
                        if (result == DialogResult.Confirm)
                            await OpenAsync(parameter, callback);
                    });
        }

        private async Task OpenAsync(Parameter parameter, ICallback callback)
        {
            _downloaded = false;
            // Only the asset's single FirmwareUpdate entry is passed as the list of firmware to
            // download.
            await _downloadFirmwareUseCase.ExecuteAsync(new DownloadFirmwareUseCase.Parameters { FirmwaresInformation = new[] { parameter.Asset.FirmwareUpdate } }, this);
            // The flag is read right after ExecuteAsync returns, so a download that fails or never
            // reports success leaves it false and the page is not opened.
            if (_downloaded)
                await _navigation.GoPageAsync<IFirmwareUpdatePage>(new FirmwareUpdateViewModel.Parameters { Asset = parameter.Asset }, _ => callback?.OnFirmwareUpdateDone());
        }

        public void Stop()
        {
        }

        /// <summary>
        /// Only this flag is set here; OpenAsync does the navigation after the download call
        /// returns.
        /// </summary>
        void DownloadFirmwareUseCase.ICallback.OnDownloadFirmwareSuccess() => _downloaded = true;

        /// <summary>
        /// The callback returns void, so the popup task is discarded. A null error or null message
        /// falls back to the common error text.
        /// </summary>
        void DownloadFirmwareUseCase.ICallback.OnDownloadFirmwareFail(ApiError error) => _ = _popup.ShowMessageAsync(error?.Message ?? _localization.GetString("Error_Common"));

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }

            public bool IsUserDemanded { get; set; }
        }

        public interface ICallback
        {
            void OnFirmwareUpdateDone();
        }
    }
}
