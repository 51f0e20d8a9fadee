using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Plant;
using Refit;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis
{
    /// <summary>
    /// Plant API interface according to Refit
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IPlantApi
    {
        /// <summary>
        /// Gets the Plants
        /// </summary>
        /// <returns></returns>
        [Get("/Plant")]
        Task<List<PlantResponseDTO>> GetPlantListAsync(int? organizationId);

        /// <summary>
        /// Gets the list of Plants with Health Values.
        /// </summary>
        /// <returns></returns>
        [Get("/Plant/Health")]
        [Headers("FeatureCode: APP_ListPlantsOnMap")]
        Task<List<PlantWithHealthResponseDTO>> GetPlantListWithHealthAsync(int? organizationId);

        /// <summary>
        /// Adds the plant
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [Post("/Plant")]
        Task<PlantResponseDTO> AddPlantAsync(PlantAddRequestDTO request);

    }
}
