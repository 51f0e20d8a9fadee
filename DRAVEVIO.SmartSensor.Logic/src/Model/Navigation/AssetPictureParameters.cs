using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.ViewModels;

namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    /// <summary>
    /// Opens the picture list; pictures taken are saved at once unless the caller collects them
    /// (SavePictures false): then they come back in UnsavedPicturesResult.
    /// </summary>
    public class AssetPictureParameters
    {
        public AssetExtendedResponse Asset { get; set; }

        public AssetTypeId AssetTypeId { get; set; }

        public IAssetImageSet AssetImageSet { get; set; }

        public RequestedPictureTypes RequestedPictureTypes { get; set; }

        public bool SavePictures { get; set; } = true;

        public ICollection<AddPictureForAssetUseCase.Parameter> UnsavedPicturesResult { get; set; }
    }
}
