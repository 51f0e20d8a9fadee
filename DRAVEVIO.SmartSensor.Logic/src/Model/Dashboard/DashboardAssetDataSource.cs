/*
 * Backing data for one asset's dashboard: four text properties kept in the ObservableDictionary
 * store and two lists of values. The lists are get-only and created once, so callers fill or clear
 * them in place, and bound views keep the same collection instance.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Model.Dashboard
{
    public class DashboardAssetDataSource : ObservableDictionary
    {
        public string AssetType { get => Get<string>(); set => Set(value); }

        public string SerialNumber { get => Get<string>(); set => Set(value); }

        public string ExternalReference { get => Get<string>(); set => Set(value); }

        public string Description { get => Get<string>(); set => Set(value); }

        public ObservableCollection<DashboardDataField> MandatoryValues { get; } = new ObservableCollection<DashboardDataField>();

        public ObservableCollection<DashboardDataField> OptionalValues { get; } = new ObservableCollection<DashboardDataField>();
    }
}
