using System;
using System.Net.Http;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi.Helpers;
using Refit;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi
{
    /// <summary>
    /// Talks to a device's REST API through Refit clients.
    /// </summary>
    public class RestApiTransporter
    {
        private HttpClient _client;

        public ISensorErrorFactory ErrorFactory { get; private set; }

        /// <summary>
        /// May be called again; the latest address, handler and timeout apply to clients built
        /// afterwards. The handler is not disposed with the client.
        /// </summary>
        public void Initialize(string baseUrl, ISensorErrorFactory errorFactory, RestHttpMessageHandler handler, TimeSpan timeout)
        {
            ErrorFactory = errorFactory;
            _client = new HttpClient(handler, false) { BaseAddress = new Uri(baseUrl), Timeout = timeout };
        }

        public T BuildRestService<T>() => RestService.For<T>(_client, new RefitSettings(new NewtonsoftJsonContentSerializer()));
    }
}
