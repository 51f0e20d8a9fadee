/*
 * Activates a sensor's subscription on the cloud while a progress indicator is shown. On success
 * the returned subscription replaces the one on the passed sensor details object, and the caller
 * is notified. On failure an error message is shown.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Activates the trial subscription of the sensor on the cloud and keeps it on the sensor.
    /// </summary>
    public class ActivateSubscriptionUseCase : IUseCase<ActivateSubscriptionUseCase.Parameters, ActivateSubscriptionUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        public ActivateSubscriptionUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
        }

        public async Task ExecuteAsync(Parameters parameter, ICallback callback = null)
        {
            // The object the caller passed is changed in place, so the caller sees the new
            // subscription without reloading.
            var sensor = parameter.SensorDetail;
            await _popup.ShowProgressAsync();
            await _apiInvoker.InvokeAsync(SensorApi.ActivateSubscription(sensor.SensorIdentifier)
                .OnSuccess(subscription =>
                {
                    sensor.Subscription = subscription;
                    // This call is not awaited, so the callback runs as soon as the message starts
                    // showing.
                    _popup.ShowSuccessMessageAndAutoHideAsync(_localization.GetString("Text_SubscriptionActivated"));
                    callback?.OnActivationSuccess(subscription);
                })
                .OnFailure(error => _popup.ShowMessageAsync(_localization.GetString("Text_Error"), error.Message ?? _localization.GetString("Error_Common"))));
            // Runs after success and failure alike and closes the indicator opened above.
            await _popup.HideProgressAsync();
        }

        public void Stop()
        {
        }

        public class Parameters
        {
            public SensorDetailsResponse SensorDetail { get; set; }
        }

        public interface ICallback
        {
            void OnActivationSuccess(SensorSubscriptionDetailsResponse subscription);
        }
    }
}
