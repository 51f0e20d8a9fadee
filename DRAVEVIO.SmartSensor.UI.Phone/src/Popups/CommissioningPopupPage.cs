/*
 * Rebuilds its layout from the view model's current commissioning step on every refresh, reading
 * CurrentStep, Title and IsCloseButtonVisible by reflection. Lay gets a command set made here. It
 * holds a Select command for asset types or profiles, the view model's Back and Next only when the
 * step shows and enables them, and Close when the view model asks for it. Select changes the step
 * directly and then posts a refresh, so the new selection is laid out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AISS.XForms.Controls.Mvvm;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningSelection;
using DRAVEVIO.SmartSensor.UI.Phone.Pages;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    /// <summary>
    /// The commissioning selection as a modal page: the current step laid out as GenericPage does,
    /// "Select" on each asset type or profile, and the step's back and forward buttons; back runs Back.
    /// </summary>
    public class CommissioningPopupPage : GenericPage, IPopup
    {
        private ViewModelBase ViewModel => BindingContext as ViewModelBase;

        /// <summary>
        /// The view model must have a public CurrentStep property; without one, GetProperty returns
        /// null and GetValue throws. Step is null only when ViewModel is null or the value is not
        /// an ICommissioningStep.
        /// </summary>
        private ICommissioningStep Step => ViewModel?.GetType().GetProperty("CurrentStep").GetValue(ViewModel) as ICommissioningStep;

        protected override void Refresh()
        {
            Layout.Children.Clear();
            var step = Step;
            if (step == null)
                return;
            // The title is null when the step type has no Title property.
            Title = step.GetType().GetProperty("Title")?.GetValue(step) as string;
            var commands = new Dictionary<string, ICommand>();
            if (step is AssetTypeSelectionStep assetTypes)
                commands["Select"] = new RelayCommand<AssetTypeListItem>(item => Select(() => assetTypes.SelectedAssetType = item));
            if (step is ConfigurationProfileSelectionStep profiles)
                commands["Select"] = new RelayCommand<ConfigurationProfileListItem>(item => Select(() => SelectProfile(profiles, item)));
            // Buttons are keyed by their text, so equal back and forward texts would leave only
            // the forward button.
            if (step.IsBackButtonVisible && step.IsBackButtonEnabled)
                commands[step.BackButtonText] = ViewModel.Commands["Back"];
            if (step.IsForwardButtonVisible && step.IsForwardButtonEnabled)
                commands[step.ForwardButtonText] = ViewModel.Commands["Next"];
            // The cast requires a bool IsCloseButtonVisible property on the view model.
            if ((bool)ViewModel.GetType().GetProperty("IsCloseButtonVisible").GetValue(ViewModel))
                commands["Close"] = ViewModel.Commands["Close"];
            Lay(step, commands);
        }

        protected override bool OnBackButtonPressed()
        {
            ViewModel?.Commands["Back"].Execute(null);
            // Returning true stops the platform from closing the modal page, leaving the Back
            // command to decide what happens.
            return true;
        }

        private void Select(System.Action select)
        {
            select();
            PostRefresh();
        }

        /// <summary>
        /// A standard profile is chosen alone; generic profiles are toggled into the multiple selection.
        /// </summary>
        private static void SelectProfile(ConfigurationProfileSelectionStep step, ConfigurationProfileListItem item)
        {
            // IsStandardSelected is written only when it differs. For a generic profile, Remove
            // returns false when the item is not selected, and the item is then added, so a second
            // tap deselects it.
            var standard = step.StandardProfiles.Contains(item);
            if (step.IsStandardSelected != standard)
                step.IsStandardSelected = standard;
            if (standard)
                step.SelectedStandardProfile = item;
            else if (!step.SelectedGenericProfiles.Remove(item))
                step.SelectedGenericProfiles.Add(item);
        }
    }
}
