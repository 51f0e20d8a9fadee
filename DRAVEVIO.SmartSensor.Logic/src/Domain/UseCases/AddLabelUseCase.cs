/*
 * Opens the add-label popup. On confirmation with a non-blank label, it posts the label to the
 * asset on the cloud while a progress indicator is shown. On success the label is appended to the
 * asset's label list and the asset is stored again. A failure shows an error message and leaves
 * the asset as it was.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Asks for a label, adds it to the asset on the cloud and to the stored asset.
    /// </summary>
    public class AddLabelUseCase : IUseCase<AssetExtendedResponse>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AssetRepository _assetRepo;

        public AddLabelUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _assetRepo = assetRepository;
        }

        /// <summary>
        /// The returned task is the popup call itself; the API work runs inside the popup's
        /// callback.
        /// </summary>
        public Task ExecuteAsync(AssetExtendedResponse asset)
        {
            return _popup.ShowAddLabelPopupAsync(async (result, label) =>
            {
                // Cancelling, or entering only whitespace, ends here with no API call and no
                // progress indicator.
                if (result != DialogResult.Confirm || string.IsNullOrWhiteSpace(label))
                    return;
                await _popup.ShowProgressAsync();
                await _apiInvoker.InvokeAsync(AssetApi.AddLabel(asset.AssetID, new AssetLabelAddRequest { LabelValue = label })
                    .OnSuccess(async response =>
                    {
                        // Builds a new list from the old labels plus the label the cloud returned,
                        // or the typed label if the response has none; a null list starts empty.
                        asset.Labels = new List<string>(asset.Labels ?? new List<string>()) { response?.LabelValue ?? label };
                        await _assetRepo.PutAsync(asset);
                    })
                    .OnFailure(error => _popup.ShowMessageAsync(_localization.GetString("Text_Error"), error.Message ?? _localization.GetString("Error_Common"))));
                // Hides the indicator whether the call succeeded or failed.
                await _popup.HideProgressAsync();
            });
        }

        public void Stop()
        {
        }
    }
}
