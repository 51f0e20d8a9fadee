using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    /// <summary>
    /// Reads the asset's generic nameplate from firmware 3.0.0 on, the unit's motor nameplate
    /// before, as WriteNameplateProcessor writes them. Without an asset (one being added) there is
    /// no generic nameplate on the unit yet: it is empty.
    /// </summary>
    internal class ReadNameplateProcessor : MSRProcessor<MSRReadNameplateRequest, IMSRNameplateRequest, IReadNameplateListener>
    {
        private readonly IAssetService _assetService;
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;

        public ReadNameplateProcessor(RestApiTransporter transporter) : base(transporter)
        {
            _assetService = Transporter.BuildRestService<IAssetService>();
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<IMSRNameplateRequest> ExecuteAsync(MSRReadNameplateRequest request)
        {
            var firmwareVersion = !string.IsNullOrWhiteSpace(request.FirmwareVersion) ? request.FirmwareVersion : await _readFirmwareProcessor.ExecuteCommandAsync(null);
            if (firmwareVersion.ToVersion() >= "3.0.0".ToVersion())
                return request.AssetID == null ? new MSRNameplateGenericRequest() : await _assetService.ReadNameplateGenericAsync(request.AssetID.Value);
            return await _assetService.ReadNameplateAsync();
        }
    }
}
