using System.Collections.Generic;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.EventLog;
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

        protected override Profile ProvideMapProfile() => new EventLogApiProfile();
    }

    internal class EventLogApiProfile : Profile
    {
        public EventLogApiProfile()
        {
            CreateMap<EventLogResponseDTO, EventLogResponse>();
        }
    }
}
