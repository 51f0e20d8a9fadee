using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Use case which handles the upload of a measurement and updates the local asset with the last measuremet and sync time
    /// </summary>
    public class PostMeasurementsUseCase : IUseCase<PostMeasurementsUseCase.Parameter, PostMeasurementsUseCase.ICallback>
    {
        #region Attributs
        /// <summary>
        /// Contract for requests via API v3
        /// </summary>
        private readonly IApiInvoker _apiInvoker;

        /// <summary>
        /// Contract to get localized message
        /// </summary>
        private readonly ILocalization _localization;

        /// <summary>
        /// Local DB repository to get and save asset data
        /// </summary>
        private readonly AssetRepository _assetRepository;

        /// <summary>
        /// Local DB repository to get and save measurement data
        /// </summary>
        private readonly MeasurementDataRepository _measurementDataRepository;

        /// <summary>
        /// Plain data for the upload
        /// </summary>
        private Parameter _parameter;

        /// <summary>
        /// Pending cache entry consumed by the merge, put back if the upload fails
        /// </summary>
        private MeasurementData _cachedMeasurements;
        #endregion Attributs

        #region Constructors
        /// <summary>
        /// constructor with dependencies
        /// </summary>
        /// <param name="apiInvoker">Contract for requests via API v3</param>
        /// <param name="localization">Contract to get localized message</param>
        /// <param name="assetRepository">Local DB repository to get and save asset data</param>
        /// <param name="measurementDataRepository">Local DB repository to get and save measurement data</param>
        public PostMeasurementsUseCase(IApiInvoker apiInvoker, ILocalization localization, AssetRepository assetRepository, MeasurementDataRepository measurementDataRepository)
        {
            _apiInvoker = apiInvoker;
            _localization = localization;
            _assetRepository = assetRepository;
            _measurementDataRepository = measurementDataRepository;
        }
        #endregion Constructors

        #region Functionality
        /// <summary>
        /// Posts the measurements to the cloud
        /// </summary>
        /// <param name="parameter">Contract for usecase specific parameters</param>
        /// <param name="callback">Contract to come back with the result</param>
        public async Task ExecuteAsync(PostMeasurementsUseCase.Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;

            var measurementData = _parameter.MeasurementData;

            // Cached trend data for this asset is folded into measurementData and the cache entry
            // is deleted before the upload is attempted. If the upload then fails, that cache
            // entry is put back.
            await MergeMeasurementsWithCacheAsync(measurementData);

            // The success handler receives isOnline. When it is false, the request was accepted
            // without reaching the backend, so the merged data is cached again below for the next
            // run.
            await _apiInvoker.InvokeAsync(MeasurementApi.PostMeasurementData(measurementData).OnSuccess(async isOnline =>
            {
                //Update the last sync time on the asset
                parameter.Asset.LastSyncTimeStamp = measurementData.GetLastSyncDateTime();
                parameter.Asset.LastMeasurementTimeStamp = measurementData.GetLastMeasurementDateTime();

                // UpdateLocalMeasurements is awaited, so its template lookup completes before the
                // asset is saved and the callback fires.
                await UpdateLocalMeasurements(measurementData);

                // Add the pending measurement to cache
                if (!isOnline)
                {
                    await _measurementDataRepository.PutAsync(measurementData);
                }

                //Save the asset to the local db until "OnModification" is available
                await _assetRepository.PutAsync(parameter.Asset);
                callback?.OnPostMeasurementsSuccess();
            }).OnFailure(async apiError =>
            {
                // A network error passes its own message through. Status 412 means nothing was
                // uploaded, and every other code maps to the generic upload error. The message
                // handed to the callback is always already localized or already user-facing.
                var message = apiError.ErrorCode == ApiErrorCode.NetworkError
                                  ? apiError.Message
                                  : apiError.ErrorCode == ApiErrorCode.PreconditionFailed
                                    ? _localization.GetString("Text_NoMeasurementsUploaded")
                                    : _localization.GetString("Text_ErrorUploadMeasurements");

                if (_cachedMeasurements != null)
                {
                    await _measurementDataRepository.PutAsync(_cachedMeasurements);
                }

                callback?.OnPostMeasurementsFail(message);
            }));
        }

        public void Stop()
        {
        }

        /// <summary>
        /// Merges previously executed request to a new request
        /// </summary>
        private async Task MergeMeasurementsWithCacheAsync(MeasurementData measurementData)
        {
            // The lookup is by asset UniqueID, so each asset has at most one pending cache entry,
            // which this method consumes.
            var cachedMeasurements = await _measurementDataRepository.FindAsync(p => p.AssetUniqueID == _parameter.Asset.UniqueID);
            _cachedMeasurements = cachedMeasurements;

            // Sensor is offline, so new trend data should be added to cache and all trend data should be posted by sending next request
            if (cachedMeasurements != null)
            {
                // A request with no trend data still gets a list, so that cached trends can be
                // appended to it.
                measurementData.TrendData ??= [];
                // ToDictionary throws on a duplicate UniqueID, so new trend entries must have
                // distinct IDs.
                var trendDict = measurementData.TrendData.ToDictionary(p => p.UniqueID, p => p);

                // add only new trend data to request
                foreach (var cachedTrend in cachedMeasurements.TrendData)
                {
                    // Trends already present in the new request win. A cached trend is added only
                    // when its UniqueID is absent. For example, new {A,B} merged with cached {B,C}
                    // gives {A,B,C}.
                    if (!trendDict.ContainsKey(cachedTrend.UniqueID))
                        measurementData.TrendData.Add(cachedTrend);
                }

                // cached data won't be needed, as it is added to new request
                await _measurementDataRepository.DeleteAsync(cachedMeasurements);
            }
        }

        /// <summary>
        /// Updates the displayed measurements
        /// </summary>
        private async Task UpdateLocalMeasurements(MeasurementData measurementData)
        {
            // Only the newest trend entry by MeasurementCreatedOn feeds the displayed values.
            // Older merged entries are uploaded but not shown.
            var trendValues = measurementData?.TrendData?.OrderBy(p => p.MeasurementCreatedOn).LastOrDefault();

            if (trendValues?.TrendValues != null && trendValues.TrendValues.Any())
            {
                var allMeasurements = await FirmwareRepositoryUtils.GetMeasurementsTemplateAsync(_parameter.Asset.FirmwareVersion, _parameter.Asset.SensorTypeKey, _parameter.Asset.ConfigurationProfiles);

                if(_parameter.Asset.Measurements is null)
                {
                    _parameter.Asset.Measurements = [];
                }
                var cachedMeasurements = _parameter.Asset.Measurements;
                // This is captured once before the loop. On an empty asset every template is
                // appended, including those with no matching value.
                var cachedEmpty = !cachedMeasurements.Any();

                foreach (var measurementTemplate in allMeasurements)
                {
                    // The value is null when the latest trend has no entry for this measurement
                    // type.
                    measurementTemplate.MeasurementValue = trendValues.TrendValues.FirstOrDefault(t => t.MeasurementTypeCode == measurementTemplate.MeasurementTypeCode)?.Value;
                    if (cachedEmpty)
                    {
                        cachedMeasurements.Add(measurementTemplate);
                    }
                    else
                    {
                        var measurementCachedIndex = cachedMeasurements.FindIndex(m => m.MeasurementTypeCode == measurementTemplate.MeasurementTypeCode); 
                        // For an existing list, only types already present are replaced, and only
                        // when a non-blank value arrived. Missing or blank values keep the
                        // previous reading.
                        if (measurementCachedIndex >= 0 && !string.IsNullOrWhiteSpace(measurementTemplate.MeasurementValue))
                        {
                            cachedMeasurements[measurementCachedIndex] = measurementTemplate;
                        }
                    }
                }
            }

            // The condition is cleared even when no trend values were present.
            _parameter.Asset.Condition = null;
        }
        #endregion Functionality

        #region inner classes
        /// <summary>
        /// Plain inner class for the usecase parameters
        /// </summary>
        public class Parameter
        {
            /// <summary>
            /// Gets or sets the asset for which the measurement is going to be uploaded (needed to update the status in the local db)
            /// </summary>
            public AssetExtendedResponse Asset { get; set; }

            /// <summary>
            /// Gets or sets the measurement data to be sent to the backend
            /// </summary>
            public MeasurementData MeasurementData { get; set; }
        }

        /// <summary>
        /// Contract to come back with the result
        /// </summary>
        public interface ICallback
        {
            /// <summary>
            /// Lets the caller know that the upload was executed succcessfully
            /// </summary>
            void OnPostMeasurementsSuccess();

            /// <summary>
            /// Lets the caller know thath the execution of the usecase failed. The passed message is already localized.
            /// </summary>
            /// <param name="message">The localized error message</param>
            void OnPostMeasurementsFail(string message);
        }
        #endregion inner classes
    }
}
