/*
 * Fetches the MSR device info from the REST device service and passes the response through
 * unchanged; the input is ignored.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    internal class GetDeviceInfoProcessor : MSRProcessor<object, MSRDeviceInfoResponse, IGetDeviceInfoListener>
    {
        private readonly IDeviceService _service;

        public GetDeviceInfoProcessor(RestApiTransporter transporter) : base(transporter)
        {
            _service = Transporter.BuildRestService<IDeviceService>();
        }

        /// <summary>
        /// The task is returned without awaiting, so no null check is made and a null response
        /// reaches the caller as it is.
        /// </summary>
        protected override Task<MSRDeviceInfoResponse> ExecuteAsync(object _) => _service.GetDeviceInfoAsync();
    }
}
