using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Adds the taken pictures to their asset and stores the asset. The cloud API has no picture
    /// upload, so the pictures stay on the phone.
    /// </summary>
    public class AddPictureForAssetUseCase : IUseCase<ICollection<AddPictureForAssetUseCase.Parameter>, AddPictureForAssetUseCase.ICallback>
    {
        private readonly AssetRepository _assetRepository;

        public AddPictureForAssetUseCase(AssetRepository assetRepository)
        {
            _assetRepository = assetRepository;
        }

        public async Task ExecuteAsync(ICollection<Parameter> parameter, ICallback callback = null)
        {
            try
            {
                foreach (var picture in parameter)
                {
                    var asset = picture.Asset;
                    asset.AssetPictures ??= new List<AssetPictureResponse>();
                    asset.AssetPictures.Add(new AssetPictureResponse
                    {
                        UniqueId = Guid.NewGuid().ToString(),
                        PictureType = picture.PictureType,
                        Timestamp = DateTime.UtcNow,
                        PicturePath = { new AssetPicturePath { Path = picture.Path } }
                    });
                    await _assetRepository.PutAsync(asset);
                }
            }
            catch (Exception)
            {
                callback?.OnPictureAddFail();
                return;
            }
            callback?.OnPictureAddSuccess();
        }

        public void Stop()
        {
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }

            public AssetPictureType PictureType { get; set; }

            public string Path { get; set; }
        }

        public interface ICallback
        {
            void OnPictureAddSuccess();
            void OnPictureAddFail();
            void OnPictureAddFailHandled();
        }
    }
}
