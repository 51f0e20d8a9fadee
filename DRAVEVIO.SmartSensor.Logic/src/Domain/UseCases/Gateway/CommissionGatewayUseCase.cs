/*
 * Commissions a gateway device on the server. ExecuteAsync stores the parameter and callback in
 * fields. PostCommissioningAsync then shows progress, builds a GatewayAddRequest from the
 * commissioning parameters and sends it. The API result is routed to OnSuccess or OnFail, which
 * show a message and notify the caller. Those handlers read the stored fields, so a second
 * ExecuteAsync on the same instance before the first finishes replaces the callback the first run
 * reports to.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Gateway
{
    public class CommissionGatewayUseCase : IUseCase<CommissionGatewayUseCase.Parameter, CommissionGatewayUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        private Parameter _parameter;
        private ICallback _callback;

        public CommissionGatewayUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
        }

        public async Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;
            _callback = callback;
            await PostCommissioningAsync();
        }

        public void Stop()
        {
        }

        private async Task PostCommissioningAsync()
        {
            await _popup.ShowProgressAsync(closePopups: true);
            // The gateway type is derived from the sensor type key while the request is built, so
            // an unsupported type throws here, before any API call.
            var request = new GatewayAddRequest
            {
                DeviceUid = _parameter.CommissioningParameters.SensorIdentifier, GatewayTypeId = ConvertToGatewayType(_parameter.CommissioningParameters.SensorTypeKey.SensorType),
                PlantId = _parameter.CommissioningParameters.Plant.PlantID,
            };

            await _apiInvoker.InvokeAsync(DeviceApi.CommissionGateway(request).OnSuccess<bool>(r => OnSuccess()).OnFailure(e => OnFail(e.Message)));

            // Progress is hidden once InvokeAsync returns, whichever outcome it produced.
            await _popup.HideProgressAsync();
        }

        private void OnSuccess()
        {
            // The caller's success callback runs in the completion action handed to the
            // auto-hiding message, not directly here.
            _popup.ShowSuccessMessageAndAutoHideAsync(_localization.GetString("CommissionGateway_Success"), () =>
            {
                _callback?.OnCommissionGatewaySuccess();
            });
        }

        private void OnFail(string error)
        {
            // A null or empty message skips the error popup, but the caller is still notified with
            // that same value.
            if(!string.IsNullOrEmpty(error))
                _popup.ShowMessageAsync(_localization.GetString("Text_Error"), error);

            _callback?.OnCommissionGatewayFail(error);
        }

        private GatewayDeviceType ConvertToGatewayType(SensorType sensorType)
        {
            // Only GatewayCassia maps to a gateway device type; every other sensor type throws
            // NotSupportedException.
            return sensorType switch
            {
                SensorType.GatewayCassia => GatewayDeviceType.Cassia,
                _ => throw new NotSupportedException()
            };
        }

        public class Parameter
        {
            public CommissioningParameters CommissioningParameters { get; set; }
        }

        public interface ICallback
        {
            void OnCommissionGatewaySuccess();
            void OnCommissionGatewayFail(string error);
        }
    }
}
