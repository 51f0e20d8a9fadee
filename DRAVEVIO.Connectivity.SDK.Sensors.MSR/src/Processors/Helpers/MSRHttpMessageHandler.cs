/*
 * Single shared HTTP handler that stamps each outgoing MSR request with an api_key header taken
 * from the shared session store, then passes the request on down the handler chain.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi.Helpers;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Helpers
{
    internal class MSRHttpMessageHandler : RestHttpMessageHandler
    {
        public static readonly MSRHttpMessageHandler Instance = new MSRHttpMessageHandler();

        private readonly MSRSessionStore _sessionStore;

        private MSRHttpMessageHandler()
        {
            _sessionStore = MSRSessionStore.Instance;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The header is skipped while no token is stored, so calls made before a token exists
            // go out without it.
            if (_sessionStore.AuthToken != null)
                request.Headers.Add("api_key", _sessionStore.AuthToken);

            return base.SendAsync(request, cancellationToken);
        }
    }
}
