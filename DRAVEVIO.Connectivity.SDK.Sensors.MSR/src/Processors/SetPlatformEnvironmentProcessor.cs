/*
 * Sends a platform environment request to the MSR device as the body of a REST PUT and yields true
 * once the call completes.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    internal class SetPlatformEnvironmentProcessor : MSRProcessor<MSRPlatformEnvironmentRequest, bool, ISetPlatformEnvironmentListener>
    {
        private readonly IDeviceService _service;

        public SetPlatformEnvironmentProcessor(RestApiTransporter transporter) : base(transporter)
        {
            _service = Transporter.BuildRestService<IDeviceService>();
        }

        protected override async Task<bool> ExecuteAsync(MSRPlatformEnvironmentRequest request)
        {
            // No checks are made on the request; an exception from the call propagates, so the
            // result is either true or an error.
            await _service.SetPlatformEnvironmentAsync(request);
            return true;
        }
    }
}
