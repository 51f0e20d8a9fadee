using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Plant
{
    /// <summary>
    /// Adds a plant on the cloud and stores the one the cloud returns.
    /// </summary>
    public class AddPlantUseCase : IUseCase<PlantResponse, AddPlantUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly PlantRepository _plantRepo;

        public AddPlantUseCase(IApiInvoker apiInvoker, PlantRepository plantRepository)
        {
            _apiInvoker = apiInvoker;
            _plantRepo = plantRepository;
        }

        public Task ExecuteAsync(PlantResponse plant, ICallback callback = null)
        {
            return _apiInvoker.InvokeAsync(PlantApi.AddPlant(plant)
                .OnSuccess(async response =>
                {
                    await _plantRepo.PutAsync(response);
                    callback?.OnAddPlantSuccess(response);
                })
                .OnFailure(error => callback?.OnAddPlantError(error.Message)));
        }

        public void Stop()
        {
        }

        public interface ICallback
        {
            void OnAddPlantSuccess(PlantResponse plant);

            void OnAddPlantError(string apiError);
        }
    }
}
