/*
 * Sends a raw-data request to the backend through the API invoker and passes the outcome to an
 * optional callback. When the backend is not reached, the request is kept locally and an entry is
 * queued, so it can be uploaded later. The instance keeps no per-call state, so each call works
 * only with its own parameter and callback.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.Sync;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Use case which handles the upload of a raw data
    /// </summary>
    public class PostRawDataUseCase : IUseCase<PostRawDataUseCase.Parameter, PostRawDataUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly RawDataRequestRepository _rawDataRequestRepository;
        private readonly ChangeLogQueue _changeLogQueue;

        public PostRawDataUseCase(IApiInvoker apiInvoker, RawDataRequestRepository rawDataRequestRepository, ChangeLogQueue changeLogQueue)
        {
            _apiInvoker = apiInvoker;
            _rawDataRequestRepository = rawDataRequestRepository;
            _changeLogQueue = changeLogQueue;
        }

        public async Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            // The success handler receives a flag. False means the request did not reach the
            // backend, so it is stored and queued for the sync engine's upload. The caller is told it
            // succeeded either way.
            await _apiInvoker.InvokeAsync(TimeBasedAnalyticsApi.PostRawData(parameter.RawDataRequest).OnSuccess(async response =>
            {
                // The callback fires before the request is stored, so the caller learns of success
                // before the local store and queue steps finish.
                callback?.OnPostRawDataSuccess();
                if (!response)
                {
                    await _rawDataRequestRepository.PutAsync(parameter.RawDataRequest);
                    // The queue entry is added only after PutAsync has completed, and it is keyed
                    // by the request's own AssetUniqueID rather than by Parameter.Asset.
                    _changeLogQueue.Add(ChangeLogTaskId.AddRawData, parameter.RawDataRequest.AssetUniqueID);
                }
            }).OnFailure(error =>
            {
                // The error's message is passed on unchanged, with no localization and no mapping
                // by error code.
                callback?.OnPostRawDataFail(error.Message);
            }));
        }

        /// <summary>
        /// There is nothing to cancel here, so a call that is already running carries on.
        /// </summary>
        public void Stop()
        {
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public TimeBasedKPIRequest RawDataRequest { get; set; }
        }

        public interface ICallback
        {
            void OnPostRawDataSuccess();

            void OnPostRawDataFail(string message);
        }
    }
}
