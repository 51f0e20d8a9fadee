/*
 * Sends the new favorite flag for an asset to the cloud while a progress indicator is shown. Only
 * on success is the flag set on the asset and the asset stored. A failure shows an error message
 * and leaves both unchanged.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Marks the asset as favorite or not on the cloud and keeps the flag on the stored asset.
    /// </summary>
    public class AssetFavoriteUseCase : IUseCase<AssetFavoriteUseCase.Parameter>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AssetRepository _assetRepo;

        public AssetFavoriteUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _assetRepo = assetRepository;
        }

        /// <summary>
        /// The asset object passed in is the one that is changed and stored.
        /// </summary>
        public async Task ExecuteAsync(Parameter parameter)
        {
            await _popup.ShowProgressAsync();
            await _apiInvoker.InvokeAsync(AssetApi.ChangeFavoriteState(parameter.Asset, parameter.IsFavorite)
                .OnSuccess(async _ =>
                {
                    // The flag is set only after the cloud confirms, so the stored flag follows
                    // the cloud's answer.
                    parameter.Asset.IsFavorite = parameter.IsFavorite;
                    await _assetRepo.PutAsync(parameter.Asset);
                })
                .OnFailure(error => _popup.ShowMessageAsync(_localization.GetString("Text_Error"), error.Message ?? _localization.GetString("Error_Common"))));
            // Hides the indicator after success and failure alike.
            await _popup.HideProgressAsync();
        }

        public void Stop()
        {
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }

            public bool IsFavorite { get; set; }
        }
    }
}
