/*
 * Logs in to the MSR device over REST and stores the returned token in the shared session store,
 * so later requests can carry it only after this runs. It takes no input and yields true.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    internal class AuthenticateProcessor : MSRProcessor<object, bool, IAuthenticateListener>
    {
        private readonly ILoginService _service;

        public AuthenticateProcessor(RestApiTransporter transporter) : base(transporter)
        {
            _service = Transporter.BuildRestService<ILoginService>();
        }

        /// <summary>
        /// Keeps the session key that the message handler sends with every later request.
        /// </summary>
        protected override async Task<bool> ExecuteAsync(object _)
        {
            var login = await _service.LoginAsync();
            // A null response or an empty token is reported as an MSRError through the error
            // events, and such a token is never stored.
            if (string.IsNullOrEmpty(login?.Token))
                ThrowErrorEvents(new MSRError());
            Helpers.MSRSessionStore.Instance.AuthToken = login.Token;
            return true;
        }
    }
}
