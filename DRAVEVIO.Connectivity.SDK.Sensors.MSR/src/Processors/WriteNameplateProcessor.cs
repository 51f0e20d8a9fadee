/*
 * Writes nameplate data to the device and picks the endpoint by firmware version. The version
 * comes from the request, or is read from the device through a nested ReadFirmwareProcessor when
 * the request's version is blank. From 3.0.0 on, the generic nameplate endpoint is used; below
 * that, null values are formatted first and the motor endpoint is used.
 */
using System.Net.Http;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    internal class WriteNameplateProcessor : MSRProcessor<MSRWriteNameplateRequest, bool, IWriteNameplateListener>
    {
        private readonly IAssetService _assetService;
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;

        public WriteNameplateProcessor(RestApiTransporter transporter) : base(transporter)
        {
            _assetService = Transporter.BuildRestService<IAssetService>();
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(MSRWriteNameplateRequest nameplateRequest)
        {
            var firmwareVersion = !string.IsNullOrWhiteSpace(nameplateRequest.FirmwareVersion) ? nameplateRequest.FirmwareVersion : await _readFirmwareProcessor.ExecuteCommandAsync(null);
            
            // The test is >=, so "3.0.0" itself takes the generic path, while a version such as
            // "2.9.1", compared component by component, takes the motor path.
            if (firmwareVersion.ToVersion() >= "3.0.0".ToVersion())
            {
                // The explicit cast throws InvalidCastException if the request holds the other
                // nameplate type; the cast on the motor path below behaves the same way.
                await _assetService.WriteNameplateGenericAsync((MSRNameplateGenericRequest) nameplateRequest.MSRNameplateRequest);
            }
            else
            {
                nameplateRequest.MSRNameplateRequest.FormatNullValues();
                var nameplateMotorRequest = (MSRNameplateMotorRequest) nameplateRequest.MSRNameplateRequest;
                await _assetService.WriteNameplateAsync(nameplateMotorRequest);
            }

            return true;
        }
    }
}
