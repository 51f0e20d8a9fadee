/*
 * Sends a new firmware version to the backend, either for an asset or for a bare sensor. When both
 * are set, Asset wins. When neither is set, nothing is sent. For an asset, a non-null reply is
 * copied into the asset and its sensor and then saved in the local AssetRepository. The sensor
 * path only sends the request and keeps nothing locally.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware
{
    public class PostFirmwareVersionUseCase : IUseCase<PostFirmwareVersionUseCase.Parameter>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly AssetRepository _assetRepository;

        /// <summary>
        /// Stored per call so the private helpers and the success callback can read it.
        /// </summary>
        private Parameter _parameter;

        public PostFirmwareVersionUseCase(IApiInvoker apiInvoker, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _assetRepository = assetRepository;
        }

        public async Task ExecuteAsync(Parameter parameter)
        {
            _parameter = parameter;

            if (_parameter.Asset != null)
                await PostAssetFirmwareAsync();
            else if (_parameter.WithoutAsset != null)
                await PostSensorFimwareAsync();
        }

        private async Task PostAssetFirmwareAsync()
        {
            await _apiInvoker.InvokeAsync(AssetApi.UpdateAssetFirmwareVersion(_parameter.Asset, _parameter.FirmwareVersion)
                .OnSuccess(async response =>
                {
                    // A null reply leaves the local asset and the repository untouched.
                    if (response != null)
                    {
                        _parameter.Asset.FirmwareVersion = _parameter.FirmwareVersion;
                        _parameter.Asset.Sensor.FirmwareVersion = _parameter.FirmwareVersion;
                        // The server's reply becomes the asset's new FirmwareUpdate state.
                        _parameter.Asset.FirmwareUpdate = response;

                        await _assetRepository.PutAsync(_parameter.Asset);
                    }
                }));
        }

        private async Task PostSensorFimwareAsync()
        {
            // The sensor type enum is sent as its integer value. The response is not inspected.
            await _apiInvoker.InvokeAsync(SensorApi.PutSensorFirmware(_parameter.WithoutAsset.DeviceID, (int)_parameter.WithoutAsset.SensorTypeKey.SensorType, _parameter.FirmwareVersion));
        }

        public void Stop()
        {
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public ISensorInformation WithoutAsset { get; set; }
            public string FirmwareVersion { get; set; }
        }
    }
}
