/*
 * Sends a new plant to the cloud through the API invoker and keeps the local plant repository in
 * step. On success, the cloud's response is stored and handed to the callback. On a network error,
 * the plant is stored as given and its UniqueID is queued under the AddPlant change-log task, and
 * the caller still gets a success. Any other error reaches the caller as a message, and nothing is
 * stored.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Plant
{
    /// <summary>
    /// Adds a plant on the cloud and stores the one the cloud returns; offline it stores the plant as
    /// it is and queues it for the sync (AddPlantSyncTask).
    /// </summary>
    public class AddPlantUseCase : IUseCase<PlantResponse, AddPlantUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly PlantRepository _plantRepo;
        private readonly ChangeLogQueue _changeLogQueue;

        public AddPlantUseCase(IApiInvoker apiInvoker, PlantRepository plantRepository, ChangeLogQueue changeLogQueue)
        {
            _apiInvoker = apiInvoker;
            _plantRepo = plantRepository;
            _changeLogQueue = changeLogQueue;
        }

        public Task ExecuteAsync(PlantResponse plant, ICallback callback = null)
        {
            // The returned task is the invoker's, so the caller can await the whole call including
            // its handlers.
            return _apiInvoker.InvokeAsync(PlantApi.AddPlant(plant)
                .OnSuccess(async response =>
                {
                    await _plantRepo.PutAsync(response);
                    callback?.OnAddPlantSuccess(response);
                })
                .OnFailure(async error =>
                {
                    // Only a network error falls back to the offline path; any other error code
                    // goes to OnAddPlantError.
                    if (error.ErrorCode != ApiErrorCode.NetworkError)
                    {
                        callback?.OnAddPlantError(error.Message);
                        return;
                    }
                    // The plant is stored before its UniqueID is queued, so the local copy already
                    // exists when the queue entry is added.
                    await _plantRepo.PutAsync(plant);
                    _changeLogQueue.Add(ChangeLogTaskId.AddPlant, plant.UniqueID);
                    // The caller receives the plant it passed in rather than a cloud response, and
                    // sees the same success callback as online.
                    callback?.OnAddPlantSuccess(plant);
                }));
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
