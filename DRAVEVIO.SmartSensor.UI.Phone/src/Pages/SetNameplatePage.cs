using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    /// <summary>
    /// The nameplate page as GenericPage lays it out, plus one field per nameplate item: an entry
    /// named after the item (with a picker of its unit when it offers units), or a picker when the
    /// item offers values; a changed value, cut to the item's input length, is validated as the view
    /// does when a field is left; under it the buttons of the commands that take the item's PropertyType
    /// (QR code, value selection wizard, suggested values) where the item allows them. The summary lists
    /// the items with their values.
    /// </summary>
    public class SetNameplatePage : GenericPage, ISetNameplatePage
    {
        protected override void Refresh()
        {
            base.Refresh();
            if (BindingContext is not SetNameplateViewModel viewModel || viewModel.NameplateList == null)
                return;
            foreach (var item in viewModel.NameplateList)
            {
                item.PropertyChanged -= OnItemChanged;
                item.PropertyChanged += OnItemChanged;
                if (viewModel.ShowNameplateSummary)
                    Layout.Children.Add(new Label { Text = $"{item.PropertyName}: {item.PrimaryValue} {item.SecondaryValue}".Trim() });
                else if (item.AvailablePrimaryValues?.Any() == true)
                {
                    var values = item.AvailablePrimaryValues.Select(v => v.Label).ToList();
                    var picker = new Picker { Title = item.PropertyName, ItemsSource = values, SelectedIndex = values.IndexOf(item.PrimaryValue) };
                    picker.SelectedIndexChanged += (s, e) => Change(viewModel, item, picker.SelectedIndex < 0 ? null : values[picker.SelectedIndex]);
                    Layout.Children.Add(picker);
                }
                else
                {
                    if (item.AvailableSecondaryValues?.Any() == true)
                    {
                        var units = item.AvailableSecondaryValues.Select(v => v.Label).ToList();
                        var unit = new Picker { Title = item.PropertyName + " unit", ItemsSource = units, SelectedIndex = units.IndexOf(item.SecondaryValue) };
                        unit.SelectedIndexChanged += (s, e) => item.SecondaryValue = unit.SelectedIndex < 0 ? null : units[unit.SelectedIndex];
                        Layout.Children.Add(unit);
                    }
                    var entry = new Entry { Placeholder = item.PropertyName, Text = item.PrimaryValue };
                    entry.TextChanged += (s, e) => Change(viewModel, item, e.NewTextValue);
                    Layout.Children.Add(entry);
                }
                if (!viewModel.ShowNameplateSummary)
                    AddItemCommands(viewModel, item);
            }
        }

        /// <summary>
        /// The commands that take an item's PropertyType, as buttons "Command PropertyName" where the item allows them.
        /// </summary>
        private void AddItemCommands(SetNameplateViewModel viewModel, NameplateModel item)
        {
            var allowed = new Dictionary<string, bool>
            {
                ["GoToQRPage"] = item.IsQREnabled,
                ["GoValueSelectionWizard"] = viewModel.Commands["GoValueSelectionWizard"].CanExecute(item.PropertyType),
                ["ConvertSuggestedValues"] = item.SuggestedPrimaryValues?.Any() == true,
            };
            foreach (var command in allowed.Where(c => c.Value))
                Layout.Children.Add(new Button { Text = $"{command.Key} {item.PropertyName}", Command = viewModel.Commands[command.Key], CommandParameter = item.PropertyType });
        }

        private void OnItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => PostRefresh();

        private static void Change(SetNameplateViewModel viewModel, NameplateModel item, string value)
        {
            item.PrimaryValue = item.MaxInputLength > 0 && value?.Length > item.MaxInputLength ? value.Substring(0, item.MaxInputLength) : value;
            viewModel.Commands["ValidateNameplateValue"].Execute(new NameplateValueChangedArgs { PropertyType = item.PropertyType });
        }
    }
}
