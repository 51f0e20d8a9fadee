/*
 * Asset image data kept in an ObservableDictionary under each property's own name, so every
 * assignment notifies listeners, even when the value is unchanged.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class AssetImageSet : ObservableDictionary, IAssetImageSet
    {
        public string UniqueID { get => Get<string>(); set => Set<string>(value); }

        public object AssetImageSource { get => Get<object>(); set => Set(value); }

        public object NameplateImageSource { get => Get<object>(); set => Set(value); }
    }
}
