/*
 * Describes one nameplate field for editing. The template part (type, name, description, data
 * type, mandatory flag, validation rule, unit group and value lists) sits in plain properties set
 * when the model is built. Values and flags a page changes go through ObservableDictionary's Get
 * and Set so the page can observe them. NameplateValueChangedArgs carries which property changed
 * and whether to move on.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public class NameplateModel : ObservableDictionary
    {
        public string PropertyType { get; set; }
        public string PropertyName { get; set; }
        public string Description { get; set; }
        public string DataType { get; set; }
        public bool IsMandatory { get; set; }
        /// <summary>
        /// Stays 0 unless a builder sets it through SetMaxInputLength.
        /// </summary>
        public int MaxInputLength { get; set; }
        public string ValidationExpression { get; set; }
        public string ValidationDescription { get; set; }
        public MeasurementUnitGroup UnitGroup { get; set; }
        public List<IMenuItemModel> AvailablePrimaryValues { get; set; }
        public IList<string> SuggestedPrimaryValues { get; set; }
        public string PrimaryValue { get => Get<string>(); set => Set(value); }
        public string SecondaryValue { get => Get<string>(); set => Set(value); }
        public List<IMenuItemModel> AvailableSecondaryValues { get => Get<List<IMenuItemModel>>(); set => Set(value); }
        public bool CanGoNext { get => Get<bool>(); set => Set(value); }
        public bool IsQREnabled { get => Get<bool>(); set => Set(value); }
    }

    public class NameplateValueChangedArgs
    {
        public string PropertyType { get; set; }
        public bool GoNext { get; set; }
    }
}
