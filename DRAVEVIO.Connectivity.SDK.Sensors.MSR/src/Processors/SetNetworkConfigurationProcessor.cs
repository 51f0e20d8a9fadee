/*
 * Sends a network configuration request to the MSR device as the body of a REST PUT and yields
 * true once the call completes.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    internal class SetNetworkConfigurationProcessor : MSRProcessor<MSRNetworkConfigurationRequest, bool, ISetNetworkConfigurationListener>
    {
        private readonly IDeviceService _service;

        public SetNetworkConfigurationProcessor(RestApiTransporter transporter) : base(transporter)
        {
            _service = Transporter.BuildRestService<IDeviceService>();
        }

        protected override async Task<bool> ExecuteAsync(MSRNetworkConfigurationRequest request)
        {
            // The request object is sent without checks; the result is true only when this call
            // returns without an exception, and never false.
            await _service.SetNetworkConfigurationAsync(request);
            return true;
        }
    }
}
