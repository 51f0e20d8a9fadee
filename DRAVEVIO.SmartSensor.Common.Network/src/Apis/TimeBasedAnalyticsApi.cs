/*
 * Posts raw time-based KPI data through CreateOfflineApiCall. The request and its nested KPI
 * values are mapped to DTOs first.
 */
using AutoMapper;
using DRAVEVIO.DataTransferObjects.TimeBasedAnalytics;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class TimeBasedAnalyticsApi : BaseApi<ITimeBasedAnalyticsApi>
    {
        /// <summary>
        /// True when sent; false when offline, so the caller keeps the raw data for later.
        /// </summary>
        public static IApiCall<bool> PostRawData(TimeBasedKPIRequest request) =>
            CreateOfflineApiCall(async () =>
            {
                // Mapping happens inside the lambda, so it runs only when the call is executed.
                await Api.PostRawDataAsync(Map<TimeBasedKPIRequestDTO>(request));
                return true;
            });

        protected override Profile ProvideMapProfile() => new TimeBasedAnalyticsApiProfile();
    }

    internal class TimeBasedAnalyticsApiProfile : Profile
    {
        public TimeBasedAnalyticsApiProfile()
        {
            CreateMap<TimeBasedKPIRequest, TimeBasedKPIRequestDTO>();
            // The element map lets the nested KPI values convert while the outer request is
            // mapped.
            CreateMap<TimeBasedKPIValueRequest, TimeBasedKPIValueRequestDTO>();
        }
    }
}
