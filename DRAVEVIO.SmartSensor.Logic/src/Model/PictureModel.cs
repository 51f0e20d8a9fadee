using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// A picture of an asset as the picture pages show it; the content fields hold full-size bytes
    /// not yet saved or already confirmed.
    /// </summary>
    public class PictureModel : ObservableDictionary
    {
        public PictureModel(string uniqueId, AssetTypeId assetTypeId)
        {
            UniqueId = uniqueId;
            AssetTypeId = assetTypeId;
        }

        public string UniqueId { get; }

        public AssetTypeId AssetTypeId { get; }

        public string Title { get => Get<string>(); set => Set(value); }

        public ImageSource ImageSource { get => Get<ImageSource>(); set => Set(value); }

        public byte[] UnsavedFullSizePictureContent { get; set; }

        public byte[] ConfirmedFullSizePictureContent { get; set; }
    }

    public static class PictureConstants
    {
        public const string AssetPicture = "AssetPicture";
    }
}
