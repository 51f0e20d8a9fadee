/*
 * Selectable asset type row for a commissioning list. Only IsSelected is kept in the
 * ObservableDictionary store through Get and Set; the name, type id and IsUnique are plain
 * properties.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class AssetTypeListItem : ObservableDictionary, ICommissioningListItem
    {
        public string AssetName { get; set; }

        public AssetTypeId AssetTypeId { get; set; }

        public bool IsUnique { get; set; }

        public bool IsSelected { get => Get<bool>(); set => Set(value); }
    }
}
