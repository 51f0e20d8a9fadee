/*
 * Runs the write config job through the base class and, once the sensor reports success, turns the
 * written configuration into a feature request. Without an asset sensor or features the request
 * goes straight to the caller; otherwise the asset's features are updated in place, the request is
 * posted, and the caller hears success or failure from the post's callbacks. _configFeature
 * carries the request from the job's end to the add feature success handler.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Writes a configuration to the sensor and reports what was written as a sensor feature
    /// request; with an asset set, the written configuration becomes the asset's features and is
    /// posted to the cloud first.
    /// </summary>
    public class WriteSensorConfigUseCase : SdkBaseUseCase<IJob, WriteSensorConfigUseCase.Parameter, WriteSensorConfigUseCase.ICallback>, Sensors.Contracts.Jobs.WriteConfig.ICallback, AddFeatureUseCase.ICallback
    {
        private readonly AddFeatureUseCase _addFeatureUseCase;
        /// <summary>
        /// Built in OnEnd and read in the add feature success callback; a new run overwrites it.
        /// </summary>
        private SensorFeatureRequest _configFeature;

        public WriteSensorConfigUseCase(AddFeatureUseCase addFeatureUseCase)
        {
            _addFeatureUseCase = addFeatureUseCase;
        }

        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            // Both the base's type support and the resolved job's firmware check must pass; &&
            // skips resolving the job when the type is not supported.
            return IsSupported(sensorTypeKey)
                && await DependencyManager.ResolveKeyed<IJob>(sensorTypeKey).IsSupportedAsync(sensorTypeKey, firmwareVersion);
        }

        /// <summary>
        /// No popup or preparation: the job starts right away.
        /// </summary>
        protected override Task ExecuteUseCaseAsync() => ExecuteSdkJobAsync();

        protected override void OnFail(string error)
        {
            Callback?.OnWriteConfigFail(error);
        }

        void Sensors.Contracts.Jobs.WriteConfig.ICallback.OnStatusChanged(string status)
        {
            Callback?.OnCommandProgress(status);
        }

        async void Sensors.Contracts.Jobs.WriteConfig.ICallback.OnEnd(bool isSuccessful, string message, SensorConfigData sensorConfig)
        {
            if (!isSuccessful)
            {
                OnFail(message);
                return;
            }

            var sensorInfo = Parameters.SensorInfo;
            // The features are the configuration the sensor returned, or the requested one when it
            // returned none; UniqueId is null without an asset.
            _configFeature = new SensorFeatureRequest
            {
                UniqueId = Parameters.Asset?.UniqueID,
                SensorIdentifier = sensorInfo.DeviceID,
                SensorTypeId = (int)sensorInfo.SensorTypeKey.SensorType,
                Features = (sensorConfig ?? Parameters.SensorConfig)?.ToList()
            };

            var sensor = Parameters.Asset?.Sensor;
            // Without a sensor on the asset or any features nothing is posted and success is
            // reported at once.
            if (sensor == null || _configFeature.Features == null)
            {
                Callback?.OnWriteConfigSuccess(_configFeature);
                return;
            }

            // Each written feature replaces the asset's feature of its key.
            sensor.Features = (sensor.Features ?? new List<SensorFeatureValueRequest>())
                .Where(f => _configFeature.Features.All(w => w.FeatureKey != f.FeatureKey)).Concat(_configFeature.Features).ToList();
            // E.g. asset features {A=1, B=2} with written {B=5, C=3} become {A=1, B=5, C=3}; this
            // change is made before the post and stays whatever the post's outcome.
            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters { Asset = Parameters.Asset, FeatureRequest = _configFeature }, this);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            Callback?.OnWriteConfigSuccess(_configFeature);
        }

        /// <summary>
        /// A failed post becomes a write failure for the caller, carrying the API message or null.
        /// </summary>
        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            OnFail(error?.Message);
        }

        public class Parameter : Sensors.Contracts.Jobs.WriteConfig.Parameter
        {
        }

        public interface ICallback
        {
            void OnWriteConfigSuccess(SensorFeatureRequest configFeature);
            void OnWriteConfigFail(string message);
            void OnCommandProgress(string status);
        }
    }
}
