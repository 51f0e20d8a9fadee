using DRAVEVIO.DataTransferObjects.Measurement;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Measurement API interface according to Refit
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IMeasurementApi
    {
        /// <summary>
        /// Gets user measurement units preferences from service
        /// </summary>
        /// <returns></returns>
        [Get("/Measurement/Unit")]
        Task<List<MeasurementUnitGroupResponseDTO>> GetUserMeasurementUnitsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Posting the measurement data
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [Post("/Measurement")]
        Task PostMeasurementDataAsync([Body]MeasurementAddRequestDTO request);


        /// <summary>
        /// Gets the measurements value based on AssetID
        /// </summary>
        /// <param name="assetID"></param>
        /// <param name="measurementTypes"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        [Get("/Measurement/Value")]
        [Headers("FeatureCode: APP_AssetTrendData")]
        Task<List<MeasurementsResponseDTO>> GetMeasurementsValueAsync(int assetID, string measurementTypes, string from, string to);


        /// <summary>
        /// Gets measurement average
        /// </summary>
        /// <param name="assetID"></param>
        /// <param name="assetTypeID"></param>
        /// <param name="measurementTypeCode"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        [Get("/Measurement/Average")]
        Task<object> GetMeasurementAverageAsync(int assetID, int assetTypeID, string measurementTypeCode, string from, string to);

    }
}
