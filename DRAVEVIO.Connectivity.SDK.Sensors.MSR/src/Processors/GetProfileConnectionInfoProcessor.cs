/*
 * Asks the MSR device for connection info for a list of profile ids through the REST asset service
 * and returns the response unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    internal class GetProfileConnectionInfoProcessor : MSRProcessor<List<int>, MSRProfileConnectionInfoResponse, IGetProfileConnectionInfoListener>
    {
        private readonly IAssetService _service;

        public GetProfileConnectionInfoProcessor(RestApiTransporter transporter) : base(transporter)
        {
            _service = Transporter.BuildRestService<IAssetService>();
        }

        /// <summary>
        /// The id list becomes the posted body as given; an empty or null list is not checked here
        /// and goes straight to the service.
        /// </summary>
        protected override Task<MSRProfileConnectionInfoResponse> ExecuteAsync(List<int> profileIds) => _service.GetProfileConnectionInfoAsync(profileIds);
    }
}
