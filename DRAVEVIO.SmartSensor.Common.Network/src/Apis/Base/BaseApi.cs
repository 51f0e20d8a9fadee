using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis.Base
{
    /// <summary>
    /// Base of the static API classes: the Refit client of TApi at ApiSettings.ApiUrl, and the
    /// mapper built from the Profile of the one class that derives from BaseApi&lt;TApi&gt;.
    /// </summary>
    public abstract class BaseApi<TApi>
        where TApi : class
    {
        private static readonly Lazy<IMapper> Mapper = new Lazy<IMapper>(CreateMapper);
        private static readonly object ApiLock = new object();
        private static TApi _api;
        private static string _apiUrl;

        protected static TApi Api
        {
            get
            {
                lock (ApiLock)
                {
                    if (_api == null || _apiUrl != ApiSettings.ApiUrl)
                    {
                        _apiUrl = ApiSettings.ApiUrl ?? throw new InvalidOperationException("ApiSettings.ApiUrl is not set");
                        _api = RestService.For<TApi>(new HttpClient { BaseAddress = new Uri(_apiUrl) }, ApiSettings.RefitSettings);
                    }
                    return _api;
                }
            }
        }

        protected static IApiCall<T> CreateApiCall<T>(Func<Task<T>> body) => new ApiCall<T>(body);

        /// <summary>
        /// A call whose data can wait for the next sync: offline it succeeds with false (not sent).
        /// </summary>
        protected static IApiCall<bool> CreateOfflineApiCall(Func<Task<bool>> body) => new ApiCall<bool>(body) { SucceedsOffline = true };

        protected static T Map<T>(object source) => Mapper.Value.Map<T>(source);

        protected abstract Profile ProvideMapProfile();

        private static IMapper CreateMapper()
        {
            var apiType = typeof(BaseApi<TApi>).Assembly.GetTypes().Single(t => t.BaseType == typeof(BaseApi<TApi>));
            var api = (BaseApi<TApi>)Activator.CreateInstance(apiType, true);
            return new MapperConfiguration(c =>
            {
                var profile = api.ProvideMapProfile();
                if (profile != null)
                    c.AddProfile(profile);
                c.AddProfile<CommonProfile>();
            }).CreateMapper();
        }
    }
}
