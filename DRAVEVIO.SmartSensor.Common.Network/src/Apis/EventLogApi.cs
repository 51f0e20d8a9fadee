/*
 * Reads, opens, comments on and closes event logs. Each method maps its request model to a DTO,
 * awaits the service and, where the service answers, maps the result back to EventLogResponse.
 * Event type enums convert by name, else by number. Calls with no answer body report true once the
 * awaited service call has finished.
 */
using System.Collections.Generic;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.EventLog;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class EventLogApi : BaseApi<IEventLogApi>
    {
        /// <summary>
        /// The open events (closed ones filtered out) of the organization.
        /// </summary>
        public static IApiCall<List<EventLogResponse>> GetEventLogs(DataModels.Enums.EventLogType eventLogType, int? organizationId) =>
            CreateApiCall(async () => Map<List<EventLogResponse>>(
                await Api.GetEventLogsAsync(Map<DataTransferObjects.Enumerations.EventLogType>(eventLogType), true, organizationId)));

        public static IApiCall<EventLogResponse> AddEvent(EventLogAddRequest request) =>
            CreateApiCall(async () => Map<EventLogResponse>(await Api.AddEventAsync(Map<EventLogAddRequestDTO>(request))));

        /// <summary>
        /// The service returns nothing, so true only means the awaited post completed without
        /// throwing.
        /// </summary>
        public static IApiCall<bool> PostComment(EventLogCommentRequest request) =>
            CreateApiCall(async () =>
            {
                await Api.PostCommentAsync(Map<EventLogCommentRequestDTO>(request));
                return true;
            });

        /// <summary>
        /// All events named in the request are closed by one service call, with the same
        /// true-on-completion result.
        /// </summary>
        public static IApiCall<bool> CloseEventLogs(EventLogListUpdateRequest request) =>
            CreateApiCall(async () =>
            {
                await Api.CloseEventLogAsync(Map<EventLogListUpdateRequestDTO>(request));
                return true;
            });

        /// <summary>
        /// Sends the same comment DTO as PostComment, but the service answers with an event, which
        /// is mapped back.
        /// </summary>
        public static IApiCall<EventLogResponse> RequestSupport(EventLogCommentRequest request) =>
            CreateApiCall(async () => Map<EventLogResponse>(await Api.RequestSupportAsync(Map<EventLogCommentRequestDTO>(request))));

        protected override Profile ProvideMapProfile() => new EventLogApiProfile();
    }

    internal class EventLogApiProfile : Profile
    {
        public EventLogApiProfile()
        {
            // Request maps go from model to DTO and the response map the other way; all members
            // pair by name.
            CreateMap<EventLogResponseDTO, EventLogResponse>();
            CreateMap<EventLogAddRequest, EventLogAddRequestDTO>();
            CreateMap<EventLogCommentRequest, EventLogCommentRequestDTO>();
            CreateMap<EventLogListUpdateRequest, EventLogListUpdateRequestDTO>();
        }
    }
}
