/*
 * Uploads the pictures one after another, each base64-encoded and sent to its own asset. After
 * every successful upload, the returned picture is appended to that asset and the asset is saved.
 * A null result stops the loop and reports failure; success is reported only when every upload
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Uploads the taken pictures to their asset (PUT /Asset/Picture) and stores the asset with the
    /// pictures the cloud lists; the first failed upload stops the rest.
    /// </summary>
    public class AddPictureForAssetUseCase : IUseCase<ICollection<AddPictureForAssetUseCase.Parameter>, AddPictureForAssetUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly AssetRepository _assetRepository;

        public AddPictureForAssetUseCase(IApiInvoker apiInvoker, AssetRepository assetRepository)
        {
            _apiInvoker = apiInvoker;
            _assetRepository = assetRepository;
        }

        public async Task ExecuteAsync(ICollection<Parameter> parameter, ICallback callback = null)
        {
            foreach (var picture in parameter)
            {
                var asset = picture.Asset;
                // A new GUID is generated for each upload, so sending the same picture again uses
                // a new unique id.
                var added = await _apiInvoker.InvokeAsync(AssetApi.AddPicture(asset.AssetID, new AssetPictureRequest
                {
                    UniqueId = Guid.NewGuid().ToString(),
                    FileContent = Convert.ToBase64String(picture.Content),
                    PictureType = picture.PictureType
                }));
                // Pictures uploaded before the failed one stay on their assets and in storage.
                if (added == null)
                {
                    callback?.OnPictureAddFail();
                    return;
                }
                // Creates the list on first use, so an asset with no pictures can take its first
                // one.
                asset.AssetPictures ??= new List<AssetPictureResponse>();
                asset.AssetPictures.Add(added);
                await _assetRepository.PutAsync(asset);
            }
            // An empty collection reaches this line at once and counts as a success.
            callback?.OnPictureAddSuccess();
        }

        public void Stop()
        {
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }

            public AssetPictureType PictureType { get; set; }

            public byte[] Content { get; set; }
        }

        public interface ICallback
        {
            void OnPictureAddSuccess();
            void OnPictureAddFail();
            void OnPictureAddFailHandled();
        }
    }
}
