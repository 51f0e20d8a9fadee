/*
 * Deletes one asset on the MSR device by its id through the REST asset service and yields true
 * once the call returns.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    internal class DeleteAssetProcessor : MSRProcessor<int, bool, IDeleteAssetListener>
    {
        private readonly IAssetService _service;

        public DeleteAssetProcessor(RestApiTransporter transporter) : base(transporter)
        {
            _service = Transporter.BuildRestService<IAssetService>();
        }

        protected override async Task<bool> ExecuteAsync(int assetId)
        {
            // Any exception from the REST call propagates, so true comes back only after the
            // delete request has completed.
            await _service.DeleteAssetAsync(assetId);
            return true;
        }
    }
}
