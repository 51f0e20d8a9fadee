/*
 * Runs the SDK job that changes a sensor's operating mode, then records the new mode on the asset
 * by uploading an operating-mode feature through AddFeatureUseCase. The final result comes through
 * one callback, OnChangeOperatingModeEnd. It is raised directly on job failure, on a base-class
 * failure, or when there is no asset. Otherwise it comes from the upload's success or error
 * callback, so success means both the device change and the upload completed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class ChangeOperatingModeUseCase : SdkBaseUseCase<ISdkJob, ChangeOperatingModeUseCase.Parameter, ChangeOperatingModeUseCase.ICallback>, Sensors.Contracts.Jobs.ChangeOperatingMode.ICallback, AddFeatureUseCase.ICallback
    {
        /// <summary>
        /// Injected and executed with this instance as its callback, so its results come back
        /// through the AddFeatureUseCase.ICallback members below.
        /// </summary>
        private readonly AddFeatureUseCase _addFeatureUseCase;
        /// <summary>
        /// Builds the feature request from the asset and the chosen operating mode.
        /// </summary>
        private readonly FeatureFactoryBase _featureFactory;

        public ChangeOperatingModeUseCase(AddFeatureUseCase addFeatureUseCase, FeatureFactoryBase featureFactory)
        {
            _addFeatureUseCase = addFeatureUseCase;
            _featureFactory = featureFactory;
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnChangeOperatingModeEnd(false, error);
        }

        /// <summary>
        /// The handler is async void because the job calls it as a plain void callback. It awaits
        /// the upload only to sequence it, and the result arrives through the upload callbacks.
        /// </summary>
        async void Sensors.Contracts.Jobs.ChangeOperatingMode.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
            {
                // With no asset there is nothing to upload, so the success is reported directly;
                // otherwise OnChangeOperatingModeEnd is reached through the upload callbacks.
                if (Parameters.Asset != null)
                {
                    var feature = _featureFactory.BuildOperatingModeFeature(Parameters.Asset, Parameters.OperatingMode);
                    await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
                    {
                        Asset = Parameters.Asset,
                        FeatureRequest = feature,
                    }, this);
                }
                else
                {
                    Callback?.OnChangeOperatingModeEnd(true, string.Empty);
                }
            }
            else
            {
                // The isSuccessful value here is always false, and the job's message is passed
                // through unchanged.
                Callback?.OnChangeOperatingModeEnd(isSuccessful, message);
            }
        }

        /// <summary>
        /// Status updates from the job are ignored, and callers only get the final result.
        /// </summary>
        void Sensors.Contracts.Jobs.ChangeOperatingMode.ICallback.OnStatusChanged(string status)
        {
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            Callback?.OnChangeOperatingModeEnd(true, string.Empty);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            // Only the API error's message reaches the caller.
            Callback?.OnChangeOperatingModeEnd(false, error.Message);
        }

        public class Parameter : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeOperatingMode.Parameter
        {

        }

        public interface ICallback
        {
            void OnChangeOperatingModeEnd(bool isSuccessful, string message);
        }
    }
}
