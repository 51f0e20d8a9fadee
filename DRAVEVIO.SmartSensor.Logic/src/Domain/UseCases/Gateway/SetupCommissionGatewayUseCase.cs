/*
 * Prepares the commissioning of a gateway by checking the network and then asking the user to
 * confirm with the gateway's DeviceID shown. A two-step Flow drives this: CheckNetworkConnection,
 * then ShowConfirmationPopup. On confirmation, OnSuccess builds CommissioningParameters for the
 * CommissionGateway scenario and passes them to the caller's callback. A network failure or
 * cancellation goes to OnFail instead.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Gateway
{
    public class SetupCommissionGatewayUseCase : IUseCase<SetupCommissionGatewayUseCase.Parameter, SetupCommissionGatewayUseCase.ICallback>
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly IConnectivityManager _connectivity;

        /// <summary>
        /// Created anew on each ExecuteAsync call. Both steps and the dialog handler drive this
        /// instance.
        /// </summary>
        private Flow _flow;
        private Parameter _parameter;
        private ICallback _callback;

        public SetupCommissionGatewayUseCase(IPopupManager popup, ILocalization localization, IConnectivityManager connectivity)
        {
            _popup = popup;
            _localization = localization;
            _connectivity = connectivity;
        }

        /// <summary>
        /// The returned task is already complete; the outcome comes later through the callback.
        /// </summary>
        public Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;
            _callback = callback;

            _flow = Flow.CreateFlow(FlowTask.New(CheckNetworkConnection),
                                    FlowTask.New(ShowConfirmationPopup));

            _flow.Start(OnSuccess, OnFail);

            return Task.FromResult(true);
        }

        public void Stop()
        {
        }

        private void CheckNetworkConnection()
        {
            if (_connectivity.IsNetworkAvailable())
                _flow.Next();
            else
                _flow.Fail(_localization.GetString("Error_NetworkNotAvailable"));
        }

        private async void ShowConfirmationPopup()
        {
            await _popup.ShowMessageAsync(
                _localization.GetString("CommissionGateway_ConfirmTitle"),
                string.Format(_localization.GetString("CommissionGateway_ConfirmMessage"), _parameter.GatewayInfo.DeviceID),
                _localization.GetString("Button_Cancel"),
                null,
                result =>
                {
                    if (result == DialogResult.Confirm)
                        _flow.Next();
                    else
                        _flow.Fail(null);
                });
        }

        private void OnSuccess()
        {
            // The gateway's DeviceID and SensorTypeKey become the sensor identifier and type for
            // the commissioning step.
            _callback?.OnSetupCommissionGatewaySuccess(new CommissioningParameters
            {
                Scenario = CommissioningScenario.CommissionGateway,
                SensorIdentifier = _parameter.GatewayInfo.DeviceID,
                SensorTypeKey = _parameter.GatewayInfo.SensorTypeKey
            });
        }

        private void OnFail(object obj)
        {
            var message = obj?.ToString();
            // A null or empty message, as from a cancelled dialog, skips the popup. The error
            // popup is not awaited, so the callback below runs right away.
            if (!string.IsNullOrEmpty(message))
                _popup.ShowMessageAsync(_localization.GetString("Text_Error"), message);

            _callback?.OnSetupCommissionGatewayFail(message);
        }

        public class Parameter
        {
            public SensorInformation GatewayInfo { get; set; }
        }

        public interface ICallback
        {
            void OnSetupCommissionGatewaySuccess(CommissioningParameters commissioningParameters);
            void OnSetupCommissionGatewayFail(string error);
        }
    }
}
