/*
 * Runs the sensor's load-measurements SDK job and collects the feature readings it reports through
 * callbacks. It then posts the measurement data for the asset, and in the post's success callback
 * adds each collected feature through AddFeatureUseCase before reporting success. The class is its
 * own callback for the job, the post and the feature use case, so data moves between
 * ExecuteUseCaseAsync and those callbacks through the _features and _result fields. A static
 * counter lets other code ask whether a load is running.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

using IJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Reads the measurements from the sensor and posts them to the cloud, together with the
    /// features the sensor reported on the way (battery, self test, battery mode).
    /// </summary>
    public class LoadMeasurementsUseCase : SdkBaseUseCase<IJob, LoadMeasurementsUseCase.Parameter, LoadMeasurementsUseCase.ICallback>,
        Sensors.Contracts.Jobs.LoadMeasurements.ICallback, PostMeasurementsUseCase.ICallback, AddFeatureUseCase.ICallback
    {
        /// <summary>
        /// This counter is static, so it is shared by every instance. It is changed only through
        /// Interlocked, so concurrent loads keep it exact, and IsExecuting reports true while it is
        /// above zero.
        /// </summary>
        private static int _executing;
        private readonly PostMeasurementsUseCase _postMeasurementsUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly PackageDropRepository _packageDropRepository;
        /// <summary>
        /// Filled by the battery, self-test, battery matrix and battery mode callbacks during one
        /// run, and cleared when the next run starts.
        /// </summary>
        private readonly List<SensorFeatureRequest> _features = new List<SensorFeatureRequest>();
        /// <summary>
        /// Set only when the job reports a successful end; it stays null otherwise.
        /// </summary>
        private Result _result;

        public LoadMeasurementsUseCase(PostMeasurementsUseCase postMeasurementsUseCase, AddFeatureUseCase addFeatureUseCase, PackageDropRepository packageDropRepository)
        {
            _postMeasurementsUseCase = postMeasurementsUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _packageDropRepository = packageDropRepository;
        }

        public static bool IsExecuting() => _executing > 0;

        protected override async Task ExecuteUseCaseAsync()
        {
            // Both fields are reset first, so a run cannot reuse the features or result of an
            // earlier one.
            _features.Clear();
            _result = null;
            // Incremented before the job and decremented in finally, so an exception still
            // releases the count.
            Interlocked.Increment(ref _executing);
            try
            {
                await ExecuteSdkJobAsync();
                // A failed job leaves _result null. OnJobEnd has already passed the failure to
                // OnFail, so nothing more is done here.
                if (_result == null)
                    return;
                // Posting needs both an asset and measurement data. Without either, the result
                // goes straight to the caller and the collected features are not sent.
                if (Parameters.Asset != null && _result.MeasurementData != null)
                    await _postMeasurementsUseCase.ExecuteAsync(new PostMeasurementsUseCase.Parameter { Asset = Parameters.Asset, MeasurementData = _result.MeasurementData }, this);
                else
                    Callback?.OnMeasurementsSuccess(_result);
            }
            finally
            {
                Interlocked.Decrement(ref _executing);
            }
        }

        protected override void OnFail(string error)
        {
            Callback?.OnMeasurementsFail(error);
        }

        /// <summary>
        /// The job's status text is passed on to the caller as command progress.
        /// </summary>
        void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnJobStatusChanged(string status) => Callback?.OnCommandProgress(status);

        void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnBatteryRead(SensorFeatureRequest feature) => _features.Add(feature);

        void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnSelfTestComplete(SensorFeatureRequest feature) => _features.Add(feature);

        void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnBatteryMatrixRead(SensorFeatureRequest feature) => _features.Add(feature);

        void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnBatteryModeRead(SensorFeatureRequest feature) => _features.Add(feature);

        /// <summary>
        /// The on-demand measurement outcome is not used; the job's end alone decides success.
        /// </summary>
        void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnMeasurementOnDemandComplete(bool isSuccessful)
        {
        }

        void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnJobEnd(bool isSuccessful, string message, Result result)
        {
            // A successful end with a null result still stores an empty Result, so the null check
            // in ExecuteUseCaseAsync treats it as success and does not stop.
            if (isSuccessful)
                _result = result ?? new Result();
            else
                OnFail(message);
        }

        async void PostMeasurementsUseCase.ICallback.OnPostMeasurementsSuccess()
        {
            var asset = Parameters.Asset;
            // IsExecuting ends once the data is posted: a next load may refill the features meanwhile.
            var features = _features.ToList();
            // The result is copied together with the features, so this callback reports the result
            // of the run it belongs to.
            var result = _result;
            // Runs only when requested and when a connection-improvement config is registered for
            // the sensor type key. The pattern match also filters out a null resolve.
            if (Parameters.ApplyConnectionImprovementConfig && DependencyManager.ResolveKeyed<IConnectionImprovementConfig>(asset.SensorTypeKey) is IConnectionImprovementConfig config)
            {
                var sensorType = await _packageDropRepository.GetSensorTypeAsync(asset.SensorType);
                // The suggested values are added as one extra feature only when the config reports
                // some for this sensor and its package sensor type.
                if (config.HasSuggestedValues(asset.Sensor, sensorType))
                    features.Add(config.GetSuggestedValuesAsSensorFeature(asset, sensorType));
            }
            // Features are added one at a time in the order the job reported them, with any
            // suggested values last. Failures from AddFeatureUseCase reach only the empty
            // callbacks below, so success is still reported.
            foreach (var feature in features)
                await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters { Asset = asset, FeatureRequest = feature }, this);
            Callback?.OnMeasurementsSuccess(result);
        }

        /// <summary>
        /// The popup depends on ShowPopups, but OnFail always passes the message to the caller.
        /// </summary>
        void PostMeasurementsUseCase.ICallback.OnPostMeasurementsFail(string message)
        {
            if (Parameters.ShowPopups)
                _ = Popup.ShowMessageAsync(message);
            OnFail(message);
        }

        /// <summary>
        /// Feature results are not passed on, so a failed feature addition does not change the
        /// outcome of the load.
        /// </summary>
        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
        }

        public class Parameter : Sensors.Contracts.Jobs.LoadMeasurements.Parameter
        {
            /// <summary>
            /// When set, suggested connection-improvement values are added as an extra feature
            /// after the measurements are posted.
            /// </summary>
            public bool ApplyConnectionImprovementConfig { get; set; }
        }

        public interface ICallback
        {
            void OnMeasurementsSuccess(Result result);
            void OnMeasurementsFail(string message);
            void OnCommandProgress(string status);
        }
    }
}
