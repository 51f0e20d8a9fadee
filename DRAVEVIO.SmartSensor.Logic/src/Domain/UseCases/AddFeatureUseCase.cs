/*
 * Sends a sensor feature request to the cloud. Before sending, it fills in a missing sensor
 * identifier, unique id and sensor type from the asset or from the asset-less sensor info. When
 * offline, or when the call fails with a network error or a timeout, the request is saved to the
 * feature repository and a change-log entry is queued. The stored asset is then updated exactly as
 * after a real success. Any other API error goes to the callback and leaves the asset untouched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Sends sensor features to the cloud. Without a network the features are stored and queued
    /// for the sync engine, and the use case reports success.
    /// </summary>
    public class AddFeatureUseCase : IUseCase<AddFeatureUseCase.Parameters, AddFeatureUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly IConnectivityManager _connectivity;
        private readonly SensorFeatureRepository _sensorFeatureRepository;
        private readonly ChangeLogQueue _changeLogQueue;
        private readonly AssetRepository _assetRepository;

        public AddFeatureUseCase(IApiInvoker apiInvoker, IConnectivityManager connectivity, SensorFeatureRepository sensorFeatureRepository, ChangeLogQueue changeLogQueue, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _connectivity = connectivity;
            _sensorFeatureRepository = sensorFeatureRepository;
            _changeLogQueue = changeLogQueue;
            _assetRepository = assetRepository;
        }

        public async Task ExecuteAsync(Parameters parameter, ICallback callback = null)
        {
            var request = parameter.FeatureRequest;
            // The asset wins over WithoutAsset. When both are null, sensorInfo is null and the
            // request keeps only its own fields.
            var sensorInfo = (ISensorInformation)parameter.Asset ?? parameter.WithoutAsset;
            // Only empty fields are filled, so values the caller set are kept.
            request.SensorIdentifier ??= sensorInfo?.DeviceID;
            request.UniqueId ??= parameter.Asset?.UniqueID;
            // Zero means no sensor type was set; in that case it is taken from the enum value of
            // the sensor type key.
            if (request.SensorTypeId == 0 && sensorInfo?.SensorTypeKey != null)
                request.SensorTypeId = (int)sensorInfo.SensorTypeKey.SensorType;
            // Copied once into a list so the asset update and the callback use the same feature
            // set; a null feature collection becomes an empty list.
            var features = request.Features?.ToList() ?? new List<SensorFeatureValueRequest>();

            if (!_connectivity.IsNetworkAvailable())
            {
                await QueueAsync(request);
                await OnAddedAsync(parameter.Asset, features, callback);
                return;
            }

            await _apiInvoker.InvokeAsync(SensorApi.PostSensorFeatures(request)
                .OnSuccess(_ => OnAddedAsync(parameter.Asset, features, callback))
                .OnFailure(async error =>
                {
                    // Only these two error codes count as offline and get queued, and a queued
                    // request is reported to the callback as a success.
                    if (error.ErrorCode == ApiErrorCode.NetworkError || error.ErrorCode == ApiErrorCode.RequestTimeout)
                    {
                        await QueueAsync(request);
                        await OnAddedAsync(parameter.Asset, features, callback);
                    }
                    else
                    {
                        callback?.OnAddSensorFeatureError(error);
                    }
                }));
        }

        public void Stop()
        {
        }

        /// <summary>
        /// The asset keeps the features sent, each in place of the one of its key, and is stored, so its
        /// cards show them before the next sync, also when it is opened again from the asset list.
        /// </summary>
        private async Task OnAddedAsync(AssetExtendedResponse asset, List<SensorFeatureValueRequest> features, ICallback callback)
        {
            if (asset?.Sensor != null)
            {
                // Example: stored keys A and B, sent keys B and C, give A followed by the sent B
                // and C. The old B is replaced, not duplicated.
                asset.Sensor.Features = (asset.Sensor.Features ?? new List<SensorFeatureValueRequest>()).Where(f => features.All(n => n.FeatureKey != f.FeatureKey)).Concat(features).ToList();
                await _assetRepository.PutAsync(asset);
            }
            callback?.OnAddSensorFeatureSuccess(features);
        }

        private async Task QueueAsync(SensorFeatureRequest request)
        {
            await _sensorFeatureRepository.AddOrUpdateAsync(request);
            // The entry is queued after the save, so it always refers to a request that is already
            // stored.
            _changeLogQueue.Add(ChangeLogTaskId.AddSensorFeature, request.SensorIdentifier);
        }

        public class Parameters
        {
            public AssetExtendedResponse Asset { get; set; }

            public ISensorInformation WithoutAsset { get; set; }

            public SensorFeatureRequest FeatureRequest { get; set; }
        }

        public interface ICallback
        {
            void OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features);
            void OnAddSensorFeatureError(ApiError error);
        }
    }
}
