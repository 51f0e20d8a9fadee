/*
 * Shows a progress popup and then sends one API call through the invoker: a plain comment, or a
 * close request that carries the comment and the closing reason. The progress is hidden after the
 * invoker returns. On success, a dismiss with a known event marks that event closed locally and
 * writes it to the event repository, and only then runs the caller's action. On failure, an error
 * popup shows the API message or the common fallback, and the caller's action does not run.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Event
{
    /// <summary>
    /// Posts a comment on an event, or with IsDismissEnabled closes every event of its group with
    /// the comment and closing reason, and stores the closed event, where the event card reads the
    /// open events from.
    /// </summary>
    public class EventLogCommentOrDismissUseCase : IUseCase<EventLogCommentOrDismissUseCase.Parameters, Action>
    {
        /// <summary>
        /// The invoker runs the built call, and its OnSuccess or OnFailure handler does the
        /// follow-up work.
        /// </summary>
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        /// <summary>
        /// This is written to only when dismissing an event that was passed in Parameters.EventLog.
        /// </summary>
        private readonly EventRepository _eventRepo;

        public EventLogCommentOrDismissUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization, EventRepository eventRepository)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _eventRepo = eventRepository;
        }

        public async Task ExecuteAsync(Parameters parameter, Action onCallbackSuccess = null)
        {
            await _popup.ShowProgressAsync();
            var comment = parameter.EventLogComment;
            // A close request lists every ID in the event's EventLogIDList. Without an event, only
            // the comment's own EventLogID is closed; for example, with EventLog null and
            // EventLogID 42 the list is {42}. The close branch also reads comment.Comment, so
            // EventLogComment must be set in both modes.
            IApiCall<bool> call = parameter.IsDismissEnabled
                ? EventLogApi.CloseEventLogs(new EventLogListUpdateRequest
                {
                    EventLogIDList = parameter.EventLog?.EventLogIDList ?? new List<long> { comment.EventLogID },
                    Comment = comment.Comment,
                    ClosingReason = parameter.ClosingReason
                })
                : EventLogApi.PostComment(comment);
            await _apiInvoker.InvokeAsync(call
                .OnSuccess(async _ =>
                {
                    // A plain comment changes nothing locally. A dismiss without an event object
                    // closes the event on the server only, because there is no local object to
                    // update.
                    if (parameter.IsDismissEnabled && parameter.EventLog != null)
                    {
                        parameter.EventLog.IsClosed = true;
                        parameter.EventLog.ClosingReason = parameter.ClosingReason;
                        // The repository write is awaited before the action runs, so an action
                        // that reloads events already sees the closed state.
                        await _eventRepo.PutAsync(parameter.EventLog);
                    }
                    // This is reached only inside the success handler, so a failed call never runs
                    // the caller's action.
                    onCallbackSuccess?.Invoke();
                })
                .OnFailure(error => _popup.ShowMessageAsync(_localization.GetString("Text_Error"), error.Message ?? _localization.GetString("Error_Common"))));
            // Hides the progress opened at the start, once the invoker has returned.
            await _popup.HideProgressAsync();
        }

        public void Stop()
        {
        }

        public class Parameters
        {
            public EventLogResponse EventLog { get; set; }

            public EventLogCommentRequest EventLogComment { get; set; }

            public bool IsDismissEnabled { get; set; }

            public EventClosingReason? ClosingReason { get; set; }
        }
    }
}
