/*
 * Sends the event comment as a support request between showing and hiding the progress popup. On
 * success it shows a localized confirmation that hides itself; on failure it shows an error popup
 * with the API message, or the common error text when the message is null. The caller gets no
 * callback either way; the result is visible only through these popups.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Event
{
    /// <summary>
    /// Sends a support request with the user's comment for an event.
    /// </summary>
    public class EventLogRequestSupportUseCase : IUseCase<EventLogRequestSupportUseCase.Parameters>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        public EventLogRequestSupportUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
        }

        public async Task ExecuteAsync(Parameters parameter)
        {
            await _popup.ShowProgressAsync();
            // Only EventLogComment is sent; the event in Parameters is not passed to the API.
            await _apiInvoker.InvokeAsync(EventLogApi.RequestSupport(parameter.EventLogComment)
                .OnSuccess(_ => _popup.ShowSuccessMessageAndAutoHideAsync(_localization.GetString("Text_RequestSupportSuccess")))
                .OnFailure(error => _popup.ShowMessageAsync(_localization.GetString("Text_Error"), error.Message ?? _localization.GetString("Error_Common"))));
            // The progress is hidden after the invoker returns, so the success or error popup is
            // shown while the progress is still open.
            await _popup.HideProgressAsync();
        }

        public void Stop()
        {
        }

        public class Parameters
        {
            public EventLogResponse EventLog { get; set; }

            public EventLogCommentRequest EventLogComment { get; set; }
        }
    }
}
