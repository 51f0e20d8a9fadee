/*
 * Adds an asset through a REST service that the transporter builds once, in the constructor, and
 * that ExecuteAsync then reuses.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    internal class AddNewAssetProcessor : MSRProcessor<MSRAssetRequest, MSRAssetResponse, IAddNewAssetListener>
    {
        private readonly IAssetService _service;

        public AddNewAssetProcessor(RestApiTransporter transporter) : base(transporter)
        {
            _service = Transporter.BuildRestService<IAssetService>();
        }

        /// <summary>
        /// Returns the service's task directly, without await and without listener events, so its
        /// result or failure reaches the caller unchanged.
        /// </summary>
        protected override Task<MSRAssetResponse> ExecuteAsync(MSRAssetRequest request) => _service.AddAssetAsync(request);
    }
}
