/*
 * Performs the "take responsibility" action for an asset. It checks connectivity first, then shows
 * a progress spinner and calls the backend with the asset's id. On success it writes the
 * responsible person onto the asset, saves the asset locally and shows a confirmation; on failure
 * it shows an error popup. All user feedback goes through the popup manager, and no callback is
 * involved.
 */
using ApiErrorCode = DRAVEVIO.SmartSensor.Common.Network.Error.ApiErrorCode;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Use case which handles the "take responsibility" action on the asset
    /// </summary>
    public class TakeResponsibilityUseCase : IUseCase<TakeResponsibilityUseCase.Parameter>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ILocalization _localization;
        private readonly IConnectivityManager _connectivity;
        private readonly IPopupManager _popup;
        private readonly AssetRepository _assetRepo;
        private Parameter _parameter;

        /// <contructor>
        /// constructor with dependencies
        /// </contructor>
        /// <param name="apiInvoker">Service which takes the responsibility of api invokation</param>
        public TakeResponsibilityUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization, IConnectivityManager connectivity, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _localization = localization;
            _connectivity = connectivity;
            _popup = popup;
            _assetRepo = assetRepository;
        }

        /// <summary>
        /// Executes the use case
        /// </summary>
        public async Task ExecuteAsync(Parameter parameter)
        {
            // When the network is unavailable, the method shows the error and returns before
            // _parameter is set and before the spinner is shown, so nothing needs to be undone.
            if (!_connectivity.IsNetworkAvailable())
            {
                await _popup.ShowMessageAsync(
                    _localization.GetString("Text_Error"), 
                    _localization.GetString("Error_NetworkNotAvailable"));
                return;
            }

            // Stored in a field for the success handler to read, so a second ExecuteAsync on the
            // same instance replaces it.
            _parameter = parameter;

            //Show progress spinner
            await _popup.ShowProgressAsync();

            // Only AssetID is sent to the backend. The responsible id and name written below come
            // from the parameter, not from the response.
            await _apiInvoker.InvokeAsync(AssetApi.TakeResponsibility(parameter.Asset.AssetID).OnSuccess(async response =>
            {
                // A null AssetResponsibleId is stored as 0.
                _parameter.Asset.AssetResponsibleID = _parameter.AssetResponsibleId ?? 0;
                _parameter.Asset.AssetResponsibleName = _parameter.AssetResponsibleName;
                //Save the asset to the local db until "OnModification" is available
                await _assetRepo.PutAsync(_parameter.Asset);        
                await _popup.ShowMessageAsync(_localization.GetString("Text_Congratulations"), _localization.GetString("Text_TakeResponsibilitySuccessful"));
            }).OnFailure(async apiError =>
            {
                // A network error shows the error's own message, and any other code shows the
                // common localized error. The title is null in both cases.
                await _popup.ShowMessageAsync(
                    null,
                    apiError.ErrorCode == ApiErrorCode.NetworkError
                        ? apiError.Message
                        : _localization.GetString("Error_Common"));
            }));

            // This runs once InvokeAsync returns, after both the success and failure outcomes, so
            // the spinner shown above is closed.
            await _popup.HideProgressAsync();
        }

        public void Stop()
        {
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }

            public int? AssetResponsibleId { get; set; }
            public string AssetResponsibleName { get; set; }
        }
    }
}
