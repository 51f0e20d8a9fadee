/*
 * Lists plants, with or without health, for an optional organization and adds new plants. The
 * plain PlantResponse map lives in CommonProfile; this file's profile adds the health variant and
 * the request map.
 */
using System.Collections.Generic;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class PlantApi : BaseApi<IPlantApi>
    {
        /// <summary>
        /// A null organization id is passed on to the service as is.
        /// </summary>
        public static IApiCall<List<PlantResponse>> GetPlantList(int? organizationId) =>
            CreateApiCall(async () => Map<List<PlantResponse>>(await Api.GetPlantListAsync(organizationId)));

        public static IApiCall<List<PlantWithHealthResponse>> GetPlantListWithHealth(int? organizationId) =>
            CreateApiCall(async () => Map<List<PlantWithHealthResponse>>(await Api.GetPlantListWithHealthAsync(organizationId)));

        /// <summary>
        /// The input is a PlantResponse model mapped into the add request. The service's answer is
        /// mapped back into a PlantResponse.
        /// </summary>
        public static IApiCall<PlantResponse> AddPlant(PlantResponse plant) =>
            CreateApiCall(async () => Map<PlantResponse>(await Api.AddPlantAsync(Map<PlantAddRequestDTO>(plant))));

        protected override Profile ProvideMapProfile() => new PlantApiProfile();
    }

    internal class PlantApiProfile : Profile
    {
        public PlantApiProfile()
        {
            // Every PlantResponse member whose name matches the add DTO is copied; members the DTO
            // lacks are not sent.
            CreateMap<PlantResponse, PlantAddRequestDTO>();
            CreateMap<PlantWithHealthResponseDTO, PlantWithHealthResponse>();
        }
    }
}
