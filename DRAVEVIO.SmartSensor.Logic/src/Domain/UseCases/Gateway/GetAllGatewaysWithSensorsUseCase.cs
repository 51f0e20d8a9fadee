/*
 * Loads all gateways with their sensors for the organization in the current session and reports
 * the result both as a return value and through ICallback. Before calling the API, it checks
 * network availability and the presence of an organization ID. Either problem returns null and
 * reports failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Gateway
{
    public class GetAllGatewaysWithSensorsUseCase : IUseCase<object, List<DeviceExtendedResponse>, GetAllGatewaysWithSensorsUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly IConnectivityManager _connectivityManager;

        public GetAllGatewaysWithSensorsUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore, IPopupManager popup, ILocalization localization, IConnectivityManager connectivityManager)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
            _popup = popup;
            _localization = localization;
            _connectivityManager = connectivityManager;
        }

        public async Task<List<DeviceExtendedResponse>> ExecuteAsync(object parameter = null, ICallback callback = null)
        {
            // With no network, the user sees a no-internet message before the failure callback
            // fires.
            if (!_connectivityManager.IsNetworkAvailable())
            {
                await _popup.ShowMessageAsync(_localization.GetString("Error_NoInternet"));
                callback?.OnGetGatewaysFail();
                return null;
            }

            // A missing session or a missing OrganizationID both give null here. That case fails
            // quietly, with no popup.
            int? organizationId = _sessionStore.AuthSession?.OrganizationID;

            if (!organizationId.HasValue)
            {
                callback?.OnGetGatewaysFail();
                return null;
            }

            // Returns whatever InvokeAsync yields for this request. The success handler passes the
            // gateway list to the callback.
            return await _apiInvoker.InvokeAsync(DeviceApi.GetAllGatewaysWithSensors(organizationId.Value)
                .OnSuccess(gateways => { callback?.OnGetGatewaysSucces(gateways); })
                .OnFailure(async (ApiError apiError) =>
                {
                    // On an API error, a generic error message is shown. The failure callback is
                    // given to the popup as its result handler rather than called directly.
                    await _popup.ShowMessageAsync(_localization.GetString("Error_Common"), true, false, e => { callback?.OnGetGatewaysFail(); });
                }));
        }

        public void Stop()
        {
        }

        public interface ICallback
        {
            void OnGetGatewaysSucces(List<DeviceExtendedResponse> gateways);

            void OnGetGatewaysFail();
        }
    }
}
