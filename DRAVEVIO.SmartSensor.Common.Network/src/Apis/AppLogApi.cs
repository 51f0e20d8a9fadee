/*
 * Defines the app log call, which maps an AppLogRequest to AppLogRequestDTO, posts it, and
 * supplies the AutoMapper profile for that one mapping.
 */
using AutoMapper;
using DRAVEVIO.DataTransferObjects.AppLog;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class AppLogApi : BaseApi<IAppLogApi>
    {
        /// <summary>
        /// The body only ever returns true; if the post fails, ApiInvoker returns default, which is
        /// false.
        /// </summary>
        public static IApiCall<bool> PostAppLog(AppLogRequest request) =>
            CreateApiCall(async () =>
            {
                await Api.PostAppLogAsync(Map<AppLogRequestDTO>(request));
                return true;
            });

        protected override Profile ProvideMapProfile() => new AppLogApiProfile();
    }

    internal class AppLogApiProfile : Profile
    {
        public AppLogApiProfile()
        {
            CreateMap<AppLogRequest, AppLogRequestDTO>();
        }
    }
}
