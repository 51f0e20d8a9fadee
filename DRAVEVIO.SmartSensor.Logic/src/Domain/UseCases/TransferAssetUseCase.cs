using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Use case which handles the "transfer asset" action
    /// </summary>
    public class TransferAssetUseCase : IUseCase<TransferAssetUseCase.Parameter, TransferAssetUseCase.ICallback>
    {
        private readonly AssetRepository _assetRepository;
        private readonly IApiInvoker _apiInvoker;

        private Parameter _parameter;
        private ICallback _callback;

        /// <contructor>
        /// constructor with dependencies
        /// </contructor>
        /// <param name="apiInvoker">Service which takes the responsibility of api invokation</param>
        public TransferAssetUseCase(IApiInvoker apiInvoker, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _assetRepository = assetRepository;
        }

        /// <summary>
        /// Executes the use case
        /// </summary>
        /// <param name="parameter">parameters needed to execute the operation</param>
        /// <param name="callback">operations results and errors, if any</param>
        public async Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;
            _callback = callback;

            await TransferToGroupAsync();
        }

        public void Stop()
        {
        }

        private async Task TransferToGroupAsync()
        {
            // The requested group ID is copied into the request, and on success the asset takes
            // its value from that same request object.
            var transfer = new AssetTransferToGroupRequest(_parameter.AssetGroupID);

            await _apiInvoker.InvokeAsync(AssetApi.TransferAssetToGroup(_parameter.Asset.AssetID, transfer)
                .OnSuccess(async response =>
                {
                    // The local asset changes only after the backend accepts the transfer. On
                    // failure the asset and the local store stay untouched.
                    _parameter.Asset.AssetGroupID = transfer.AssetGroupID;

                    //Save the asset to the local db until "OnModification" is available
                    await _assetRepository.PutAsync(_parameter.Asset);
                    _callback?.OnTransferSucces();
                }).OnFailure(apiError => { _callback?.OnTransferFail(apiError); }));
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }

            public int AssetGroupID { get; set; }
        }

        public interface ICallback
        {
            void OnTransferSucces();
            void OnTransferFail(ApiError error);
        }
    }
}
