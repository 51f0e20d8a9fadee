/*
 * Selectable configuration profile row for a commissioning list, carrying display text and the
 * profile itself in Value. Only IsSelected goes through the ObservableDictionary store.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class ConfigurationProfileListItem : ObservableDictionary, ICommissioningListItem
    {
        public string DisplayName { get; set; }

        public string Description { get; set; }

        public ConfigurationProfile Value { get; set; }

        public bool IsSelected { get => Get<bool>(); set => Set(value); }
    }
}
