/*
 * Shows each popup as a modal PopupPage pushed on the main page's navigation, built from labels,
 * entries, pickers and buttons, and reports the outcome to the caller's callback only after the
 * page has left the modal stack. Dialog, AddButtons, AddCancelOk and AddValidatedCancelOk wire
 * every button and the Dismissed action to Close, which awaits HidePopupAsync and then runs the
 * callback. One progress page is shared through _progress: ShowProgressAsync reuses it, and every
 * hide path clears it. AddValues and AddEditor use reflection to turn an object's simple
 * properties into read-only labels or editable entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Services
{
    /// <summary>
    /// Shows each popup as a plain modal page whose buttons close it with the result its caller
    /// expects: the confirming button gives Confirm, cancel gives Cancel, back (when the popup is not
    /// required) gives Close. Popups that no code opens are not offered.
    /// </summary>
    public class PopupManager : IPopupManager
    {
        /// <summary>
        /// Used by both auto-hide methods when the caller passes no time.
        /// </summary>
        private static readonly TimeSpan AutoHideTime = TimeSpan.FromSeconds(3);

        private readonly ILocalization _localization;
        /// <summary>
        /// Null while no progress page is shown; ShowProgressAsync sets it, and HideProgressAsync,
        /// HidePopupAsync and HideAllPopupsAsync clear it.
        /// </summary>
        private PopupPage _progress;

        public PopupManager(ILocalization localization)
        {
            _localization = localization;
        }

        /// <summary>
        /// Read on each use, so popups follow the current MainPage.
        /// </summary>
        private static INavigation Navigation => Application.Current.MainPage.Navigation;

        public async Task<IDialogPopup> ShowMessageAsync(string title, string message, string cancelText = null, string confirmText = null,
            DialogClosedEventHandler closedCallback = null, bool isRequired = false, bool closePopups = true)
        {
            // This overload has no neutral button.
            return await ShowMessageAsync(title, message, cancelText, null, confirmText, closedCallback, isRequired, closePopups);
        }

        public async Task<IDialogPopup> ShowMessageAsync(string title, string message, string cancelText, string neutralText, string confirmText,
            DialogClosedEventHandler closedCallback = null, bool isRequired = false, bool closePopups = true)
        {
            // Without a neutral or confirm text an OK confirm button is added, so the dialog has a
            // way to confirm.
            if (neutralText == null && confirmText == null)
                confirmText = _localization.GetString("Button_OK");
            var popup = Dialog(title, message, closedCallback, isRequired,
                (cancelText, DialogResult.Cancel), (neutralText, DialogResult.Neutral), (confirmText, DialogResult.Confirm));
            return await ShowAsync(popup, closePopups);
        }

        public Task<IDialogPopup> ShowMessageAsync(string message, bool closePopups = true, bool isRequired = false, DialogClosedEventHandler closedCallback = null)
        {
            // Title and button texts are null, so the dialog shows just the message with the OK
            // button added by the overload above.
            return ShowMessageAsync(null, message, null, null, closedCallback, isRequired, closePopups);
        }

        public async Task<IDialogPopup> ShowMessageAndAutoHideAsync(string title, string message, DialogClosedEventHandler closedCallback = null, TimeSpan? autoHideTime = null)
        {
            // No buttons: the dialog closes by back or by the timer, and both call Dismissed, so
            // the callback gets Close.
            var popup = Dialog(title, message, closedCallback, false);
            // closePopups is false, so the message stacks above popups already shown.
            return await ShowAsync(popup, false, autoHideTime ?? AutoHideTime);
        }

        public async Task<IPopup> ShowSuccessMessageAndAutoHideAsync(string message, SuccessClosedEventHandler closedCallback = null, TimeSpan? autoHideTime = null)
        {
            // The success ends the work the progress stood for.
            await HideProgressAsync();
            // The success callback takes no result, so the dialog's result is dropped.
            var popup = Dialog(null, message, r => closedCallback?.Invoke(), false);
            return await ShowAsync(popup, false, autoHideTime ?? AutoHideTime);
        }

        public async Task ShowDecommissionAssetPopupAsync(string assetName, bool isResetVisible, IEnumerable<IMenuItemModel> reasons, DecommissionAssetClosedEventHandler closedCallback = null)
        {
            var popup = new PopupPage("Decommission", assetName);
            // A null reason list becomes empty, so the picker has no items and the reason Id sent
            // is 0.
            var reasonList = reasons?.ToList() ?? new List<IMenuItemModel>();
            var reason = popup.AddPicker("Reason", reasonList.Select(r => r.Label));
            var comment = popup.AddEntry("Comment");
            var reset = isResetVisible ? YesNo(popup, "Reset sensor") : null;
            var delete = YesNo(popup, "Delete asset");
            // Values are read when the popup closes: no selected reason gives Id 0, index 1 of a
            // yes/no picker means Yes, and a hidden reset picker reports false. Example: reason
            // index 2 sends reasonList[2].Id.
            void Closed(DialogResult result) => closedCallback?.Invoke(result, comment.Text, reason.SelectedIndex < 0 ? 0 : reasonList[reason.SelectedIndex].Id,
                reset?.SelectedIndex == 1, delete.SelectedIndex == 1);
            AddButtons(popup, Closed, false, (_localization.GetString("Button_Cancel"), DialogResult.Cancel), ("Decommission", DialogResult.Confirm));
            await ShowAsync(popup);
        }

        public async Task<IPopup> ShowHandHeldMoreInfoPopupAsync(string title = null, string stateDscr = null, string note = null, string continueDscr = null, DialogClosedEventHandler closedCallback = null)
        {
            // The state description is the message; note and continue description follow as
            // labels.
            var popup = Dialog(title, stateDscr, closedCallback, false, (_localization.GetString("Button_OK"), DialogResult.Confirm));
            popup.AddLabel(note);
            popup.AddLabel(continueDscr);
            return await ShowAsync(popup);
        }

        /// <summary>
        /// Throws NotSupportedException when called instead of returning a faulted task; the other
        /// expression-bodied popup methods that throw do the same.
        /// </summary>
        public Task<ISyncPopup> ShowSyncPopupAsync(IEnumerable<ISyncPopupItemModel> syncPopupItems, DialogClosedEventHandler closedCallback = null) => throw new NotSupportedException();

        public async Task<IPopup> ShowPowerSavingConfigPopupAsync(PowerSavingConfig info, PowerSavingValidator validator, PowerSavingClosedEventHandler closedCallback = null)
        {
            var popup = new PopupPage("Power saving", null);
            // The entries edit info itself; apply writes them back into it.
            var apply = AddEditor(popup, info, string.Empty);
            popup.AddButton(_localization.GetString("Button_Cancel"), () => Close(popup, () => closedCallback?.Invoke(DialogResult.Cancel, info)));
            popup.AddButton(_localization.GetString("Button_OK"), () =>
            {
                // Writing before validation lets the validator check the edited info; a rejected
                // value stays written into info while the error is shown and the popup stays open.
                apply();
                if (validator == null || validator(info, out var error))
                    Close(popup, () => closedCallback?.Invoke(DialogResult.Confirm, info));
                else
                    popup.SetMessageText(error);
            });
            // Cancel and back pass info without running apply, so it keeps its earlier values.
            popup.Dismissed = () => Close(popup, () => closedCallback?.Invoke(DialogResult.Close, info));
            return await ShowAsync(popup);
        }

        public async Task<IPopup> ShowPowerSavingWeekDetailsAsync(PowerSavingWeekConfig weeklySchedule, bool isSuccessfulOperationPopup = false, EventHandler editPowerSavingCallback = null)
        {
            var popup = Dialog("Power saving", null, null, false, (_localization.GetString("Button_OK"), DialogResult.Confirm));
            // A null schedule shows no day lines; each line is the day key with its start time and
            // duration.
            foreach (var day in weeklySchedule ?? new PowerSavingWeekConfig())
                popup.AddLabel($"{day.Key}: {day.Value.StartTime} + {day.Value.Duration}");
            // Edit closes the popup and then calls the callback with the popup as sender.
            if (editPowerSavingCallback != null)
                popup.AddButton("Edit", () => Close(popup, () => editPowerSavingCallback(popup, EventArgs.Empty)));
            return await ShowAsync(popup);
        }

        public async Task ShowChangeOperatingModePopupAsync(IEnumerable<OperatingModeItem> modes, OperatingModeItem currentMode, ChangeOperatingModeEventHandler closedCallback = null)
        {
            var popup = new PopupPage("Operating mode", null);
            var modeList = modes.ToList();
            // IndexOf gives -1 when the current mode is not in the list, and Math.Max turns that
            // into 0, so the first mode is preselected; a null list makes ToList throw.
            var mode = popup.AddPicker("Mode", modeList.Select(m => m.OperatingMode.ToString()), Math.Max(0, modeList.IndexOf(currentMode)));
            // Cancel also passes the selected mode; with no selection the current mode is passed
            // back.
            AddButtons(popup, r => closedCallback?.Invoke(r, mode.SelectedIndex < 0 ? currentMode : modeList[mode.SelectedIndex]), false,
                (_localization.GetString("Button_Cancel"), DialogResult.Cancel), (_localization.GetString("Button_OK"), DialogResult.Confirm));
            await ShowAsync(popup);
        }

        public Task ShowUserAgreementAsync(byte[] pdfData, DialogClosedEventHandler acceptUserAgreementCallback) => throw new NotSupportedException();

        public async Task ShowAddLabelPopupAsync(AddLabelClosedEventHandler closedCallBack = null)
        {
            var popup = new PopupPage("Add label", null);
            var label = popup.AddEntry("Label");
            AddCancelOk(popup, r => closedCallBack?.Invoke(r, label.Text));
            await ShowAsync(popup);
        }

        /// <summary>
        /// Shows the reading's status until the use case closes it; Cancel or back stops the reading.
        /// </summary>
        public async Task<IRawDataPopup> ShowRetrieveRawDataPopupAsync(DialogClosedEventHandler closedCallback = null)
        {
            var popup = new RawDataPopupPage("Raw data");
            // The hide task is discarded, so Closing returns at once.
            popup.Closing = () => _ = HidePopupAsync(popup);
            // Cancel is the only button; since the popup is not required, back closes it as well,
            // with Close.
            AddButtons(popup, r => closedCallback?.Invoke(r), false, (_localization.GetString("Button_Cancel"), DialogResult.Cancel));
            await ShowAsync(popup);
            // The popup itself is returned so the caller can update it through IRawDataPopup.
            return popup;
        }

        public Task ShowChinaLawPopupAsync(DialogClosedEventHandler closedCallback = null) => throw new NotSupportedException();

        public async Task ShowAssetCardIconInfoPopupAsync(AssetExtendedResponse selectedAsset)
        {
            // A null asset gives no title and no value labels.
            var popup = Dialog(selectedAsset?.AssetName, null, null, false, (_localization.GetString("Button_OK"), DialogResult.Confirm));
            AddValues(popup, selectedAsset);
            await ShowAsync(popup);
        }

        public Task ShowLanguageSelectorPopupAsync(List<IMenuItemModel> languages, IMenuItemModel selectedLanguage, PreferedLanguaeClosedEventHandler closedCallback = null) => throw new NotSupportedException();

        public async Task ShowSpeedRotationDirectionPopupAsync(RotationDirectionEventHandler closedCallback = null)
        {
            var popup = new PopupPage("Rotation direction", null);
            // Names come in declaration order; the picker position, or 0 with nothing selected, is
            // cast to SpeedRotationDirection as its numeric value.
            var direction = popup.AddPicker("Direction", Enum.GetNames(typeof(SpeedRotationDirection)));
            AddCancelOk(popup, r => closedCallback?.Invoke(r, (SpeedRotationDirection)Math.Max(0, direction.SelectedIndex)));
            await ShowAsync(popup);
        }

        public async Task ShowAddEventPopupAsync(IEnumerable<EventLogSubTypeResponse> subtypes, AddEventLogClosedEventHandler closedCallback = null)
        {
            var popup = new PopupPage("Add event", null);
            var subtypeList = subtypes?.ToList() ?? new List<EventLogSubTypeResponse>();
            // The display name falls back to the subtype name; no selection sends ID 0.
            var subtype = popup.AddPicker("Type", subtypeList.Select(t => t.EventlogSubTypeDisplayName ?? t.EventLogSubTypeName));
            var description = popup.AddEntry("Description");
            AddCancelOk(popup, r => closedCallback?.Invoke(r, description.Text, subtype.SelectedIndex < 0 ? 0 : subtypeList[subtype.SelectedIndex].EventLogSubTypeID));
            await ShowAsync(popup);
        }

        /// <summary>
        /// The interval in minutes; OK writes it to the config when it differs.
        /// </summary>
        public async Task ShowSetMeasurementIntervalPopupAsync(SensorConfigData sensorConfig, DialogClosedEventHandler closedCallback = null)
        {
            var popup = new PopupPage("Measurement interval", null);
            // Prefilled with the current interval in minutes, invariant culture. Example: a
            // 15-minute interval shows "15", and "7.5" becomes 00:07:30.
            var minutes = popup.AddEntry("Minutes", sensorConfig.MeasurementInterval.TotalMinutes.ToString(CultureInfo.InvariantCulture));
            AddValidatedCancelOk(popup, closedCallback, () =>
            {
                // Text that does not parse, zero or a negative value keeps the popup open with
                // this message; a value beyond TimeSpan's range makes FromMinutes throw.
                if (!double.TryParse(minutes.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) || value <= 0)
                    return "Enter the interval in minutes.";
                // An equal interval leaves the property unassigned.
                if (TimeSpan.FromMinutes(value) != sensorConfig.MeasurementInterval)
                    sensorConfig.MeasurementInterval = TimeSpan.FromMinutes(value);
                return null;
            });
            await ShowAsync(popup);
        }

        public async Task ShowSetAccelerometerRangePopupAsync(SensorConfigData sensorConfig, DialogClosedEventHandler closedCallback = null)
        {
            var popup = new PopupPage("Accelerometer range", null);
            var ranges = Enum.GetValues(typeof(AccelerometerRange)).Cast<AccelerometerRange>().ToList();
            // A null range preselects Auto; a value missing from the list falls back to the first
            // entry.
            var range = popup.AddPicker("Range", ranges.Select(r => r.ToString()), Math.Max(0, ranges.IndexOf(sensorConfig.Range ?? AccelerometerRange.Auto)));
            AddCancelOk(popup, r =>
            {
                // Only Confirm with a selection writes the range; Cancel and back leave it
                // unchanged.
                if (r == DialogResult.Confirm && range.SelectedIndex >= 0)
                    sensorConfig.Range = ranges[range.SelectedIndex];
                closedCallback?.Invoke(r);
            });
            await ShowAsync(popup);
        }

        /// <summary>
        /// The measured current (A); OK takes no value below minCurrent.
        /// </summary>
        public async Task ShowSensorCalibratedDataPopupAsync(SensorCalibratedData calibratedData, float minCurrent, DialogClosedEventHandler closedCallback = null)
        {
            var popup = new PopupPage("Measured current", null);
            var current = popup.AddEntry("Current (A)");
            AddValidatedCancelOk(popup, closedCallback, () =>
            {
                // Example: with minCurrent 0.5, "0.4" is rejected with "Enter a current of at
                // least 0.5 A." and "0.5" is written to MeasuredCurrent.
                if (!float.TryParse(current.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) || value < minCurrent)
                    return string.Format(CultureInfo.InvariantCulture, "Enter a current of at least {0} A.", minCurrent);
                calibratedData.MeasuredCurrent = value;
                return null;
            });
            await ShowAsync(popup);
        }

        public async Task ShowChangePasswordPopupAsync(ChangePasswordValidator validator, PasswordInformation passwordInformation, ChangePasswordClosedEventHandler closedCallBack = null)
        {
            var popup = new PopupPage("Change password", null);
            var oldPassword = popup.AddEntry("Old password");
            var newPassword = popup.AddEntry("New password");
            var confirmPassword = popup.AddEntry("Confirm password");
            popup.AddButton(_localization.GetString("Button_Cancel"), () => Close(popup, () => closedCallBack?.Invoke(DialogResult.Cancel, null, null)));
            popup.AddButton(_localization.GetString("Button_OK"), () =>
            {
                // A rejected validation leaves the popup open with no message; Cancel and back
                // send null passwords.
                if (validator == null || validator(oldPassword.Text, newPassword.Text, confirmPassword.Text))
                    Close(popup, () => closedCallBack?.Invoke(DialogResult.Confirm, oldPassword.Text, newPassword.Text));
            });
            popup.Dismissed = () => Close(popup, () => closedCallBack?.Invoke(DialogResult.Close, null, null));
            // The popup asks for input: it takes the progress's place, so Cancel leaves the page usable.
            await HideProgressAsync();
            await ShowAsync(popup);
        }

        public async Task ShowEnterPasswordPopupAsync(PasswordInformation passwordInformation, EnterPasswordClosedEventHandler closedCallBack = null)
        {
            var popup = new PopupPage("Enter passkey", null);
            var password = popup.AddEntry("Passkey");
            password.IsPassword = true;
            // The passkey is passed only on Confirm; otherwise null.
            AddCancelOk(popup, r => closedCallBack?.Invoke(r, r == DialogResult.Confirm ? password.Text : null));
            await ShowAsync(popup);
        }

        public Task ShowPlantMapPopupAsync(PlantWithHealthResponse plant, IEnumerable<AssetWithHealthResponse> plantAssets, PlantMapPopupAssetSelectedEventHandler assetSelectedCallback) => throw new NotSupportedException();

        public async Task ShowChooseSubscriptionAsync(SensorSubscriptionDetailsResponse originalSubscription, SensorSubscriptionDetailsResponse newSubcription, ChooseSubscriptionClosedEventHandler closedCallback = null)
        {
            var popup = new PopupPage("Subscription", null);
            // The prefixes tell the two subscriptions apart in the labels.
            AddValues(popup, originalSubscription, "Current ");
            AddValues(popup, newSubcription, "New ");
            popup.AddButton(_localization.GetString("Button_Cancel"), () => Close(popup, () => closedCallback?.Invoke(DialogResult.Cancel, true)));
            // The bool is true to keep the current subscription; Cancel and back also send true,
            // and only "Use new" sends false.
            popup.AddButton("Keep current", () => Close(popup, () => closedCallback?.Invoke(DialogResult.Confirm, true)));
            popup.AddButton("Use new", () => Close(popup, () => closedCallback?.Invoke(DialogResult.Confirm, false)));
            popup.Dismissed = () => Close(popup, () => closedCallback?.Invoke(DialogResult.Close, true));
            await ShowAsync(popup);
        }

        /// <summary>
        /// The callback gets the entered threshold as text, once the validator takes it.
        /// </summary>
        public async Task ShowRunningStatePopupAsync(string title, string description, double? threshold, string unitSymbol, CalibrateRunningStateValidator validator, CalibrateRunningStateEventHandler closedCallback)
        {
            var popup = new PopupPage(title, description);
            var value = popup.AddEntry($"Threshold ({unitSymbol})", threshold?.ToString(CultureInfo.InvariantCulture));
            // On Confirm the callback gets the raw entered text, not the parsed number.
            DialogClosedEventHandler closed = r => closedCallback?.Invoke(r, r == DialogResult.Confirm ? value.Text : null);
            AddValidatedCancelOk(popup, closed, () =>
                double.TryParse(value.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var entered) && (validator == null || validator(entered))
                    ? null : $"{description}\nEnter a valid threshold.");
            await ShowAsync(popup);
        }

        public async Task ShowEventClosingReasonPopupAsync(List<IMenuItemModel> closingReasons, EventDismissReasonEventHandler closedCallback = null)
        {
            var popup = new PopupPage("Dismiss event", null);
            // A null list makes Select throw.
            var reason = popup.AddPicker("Reason", closingReasons.Select(r => r.Label));
            var comment = popup.AddEntry("Comment");
            // The picked Id is cast to EventClosingReason; no selection gives its default value.
            AddButtons(popup, r => closedCallback?.Invoke(r, reason.SelectedIndex < 0 ? default : (EventClosingReason)closingReasons[reason.SelectedIndex].Id, comment.Text), false,
                (_localization.GetString("Button_Cancel"), DialogResult.Cancel), (_localization.GetString("Button_OK"), DialogResult.Confirm));
            await ShowAsync(popup);
        }

        public async Task<IPopup> ShowWirelessHartPopupAsync(WirelessHartSettings whSettings, DialogClosedEventHandler closedCallback = null)
        {
            var popup = new PopupPage("WirelessHART", null);
            var apply = AddEditor(popup, whSettings, string.Empty);
            AddButtons(popup, r =>
            {
                // Only Confirm writes the entries back into whSettings.
                if (r == DialogResult.Confirm)
                    apply();
                closedCallback?.Invoke(r);
            }, false, (_localization.GetString("Button_Cancel"), DialogResult.Cancel), (_localization.GetString("Button_OK"), DialogResult.Confirm));
            return await ShowAsync(popup);
        }

        /// <summary>
        /// The notice is a PDF document, which a plain page cannot lay out: it names the document only.
        /// </summary>
        public async Task<IPopup> ShowBroadcastNotificationPopupAsync(byte[] pdfData, DialogClosedEventHandler closedCallback = null)
        {
            var popup = Dialog("Notification", $"A notice from the service (PDF, {pdfData?.Length ?? 0} bytes).", closedCallback, false,
                (_localization.GetString("Button_OK"), DialogResult.Confirm));
            return await ShowAsync(popup);
        }

        public async Task<IPopup> ShowSetNetworkConfigPopupAsync(SetNetworkConfigEventHandler closedCallback = null)
        {
            // A fresh configuration, so the entries start from its default values.
            var config = new NetworkConfiguration();
            var popup = new PopupPage("Network configuration", null);
            var apply = AddEditor(popup, config, string.Empty);
            AddButtons(popup, r =>
            {
                // apply runs on every close, Cancel and back included, so the callback always gets
                // the entered values with the result.
                apply();
                closedCallback?.Invoke(r, config);
            }, false, (_localization.GetString("Button_Cancel"), DialogResult.Cancel), (_localization.GetString("Button_OK"), DialogResult.Confirm));
            return await ShowAsync(popup);
        }

        public async Task ShowConfigureTriAxisRawDataPopupAsync(SensorConfigData sensorConfig, DialogClosedEventHandler closedCallback = null)
        {
            var popup = new PopupPage("Tri-axis raw data", null);
            // Index 1 is Yes; the picker starts at the config's current setting.
            var enabled = popup.AddPicker("Read tri-axis raw data", new[] { "No", "Yes" }, sensorConfig.IsTriAxisRawDataReadEnabled ? 1 : 0);
            AddCancelOk(popup, r =>
            {
                // Written only on Confirm and only when the choice differs from the config.
                if (r == DialogResult.Confirm && (enabled.SelectedIndex == 1) != sensorConfig.IsTriAxisRawDataReadEnabled)
                    sensorConfig.IsTriAxisRawDataReadEnabled = enabled.SelectedIndex == 1;
                closedCallback?.Invoke(r);
            });
            await ShowAsync(popup);
        }

        /// <summary>
        /// The commissioning selection (asset type, profiles, channels) over CommissioningSelectionViewModel;
        /// the popup closes before the callback gets the selection.
        /// </summary>
        public async Task<IPopup> ShowCommissioningPopupAsync(ISensorInformation sensorInformation, IEnumerable<ConfigurationProfile> configurationProfiles, SelectAssetTypeEventHandler closedCallback)
        {
            // The view model is found by class name, and the popup cannot be shown without it.
            var type = NavigationManager.ViewModelType("CommissioningSelectionViewModel")
                ?? throw new NotSupportedException("The commissioning selection popup needs CommissioningSelectionViewModel.");
            var popup = new CommissioningPopupPage();
            // The view model calls this handler to finish; the popup leaves the modal stack before
            // the caller's callback runs.
            SelectAssetTypeEventHandler closed = (result, profiles, featureRequest) => Close(popup, () => closedCallback?.Invoke(result, profiles, featureRequest));
            // Activator needs a constructor taking these three arguments in this order.
            popup.BindingContext = Activator.CreateInstance(type, sensorInformation, configurationProfiles, closed);
            // Pushed directly rather than through ShowAsync, so no Dismissed action is set and no
            // other popup is closed first.
            await Device.InvokeOnMainThreadAsync(() => Navigation.PushModalAsync(popup, false));
            return popup;
        }

        public async Task ShowCommissioningChannelDetailsPopupAsync(ProfileConnectionInfo channelDetails, DialogClosedEventHandler closedCallback = null)
        {
            var popup = Dialog("Channels", null, closedCallback, false, (_localization.GetString("Button_OK"), DialogResult.Confirm));
            // Null details or mappings show no channel lines.
            foreach (var channel in channelDetails?.ChannelMappings ?? new List<ChannelMapping>())
                popup.AddLabel($"{channel.ChannelId}: {channel.SensorName} {channel.SensorPosition}");
            await ShowAsync(popup);
        }

        public async Task ShowProgressAsync(string description = null, bool closePopups = true)
        {
            // The commissioning selection shows progress over itself while it fetches its next step.
            if (closePopups && !(Navigation.ModalStack.LastOrDefault() is CommissioningPopupPage))
                await HideAllPopupsAsync();
            // A progress page already shown only gets the new text; no second page is pushed.
            if (_progress != null)
            {
                _progress.SetMessageText(description);
                return;
            }
            // The progress page has no buttons and no Dismissed action, so it leaves only through
            // the hide methods.
            _progress = new PopupPage("Please wait", description);
            await ShowAsync(_progress);
        }

        public async Task HideProgressAsync()
        {
            var progress = _progress;
            // Cleared before the await, so a ShowProgressAsync running meanwhile builds a new page
            // instead of updating the one being removed.
            _progress = null;
            if (progress != null)
                await HidePopupAsync(progress);
        }

        public bool IsProgressShown() => _progress != null;

        /// <summary>
        /// Takes the popup out of the modal stack wherever it stands.
        /// </summary>
        public Task HidePopupAsync(IPopup popup)
        {
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                // A page no longer on the modal stack is ignored, so hiding twice does nothing the
                // second time.
                if (!(popup is Page page) || !Navigation.ModalStack.Contains(page))
                    return;
                var above = new Stack<Page>();
                // Example: modal stack [M, P, Q, R] hiding P pops R and Q, pops P, then pushes Q
                // and R back to give [M, Q, R], order kept, all without animation.
                while (Navigation.ModalStack.Last() != page)
                    above.Push(await Navigation.PopModalAsync(false));
                await Navigation.PopModalAsync(false);
                while (above.Count > 0)
                    await Navigation.PushModalAsync(above.Pop(), false);
                // Keeps _progress null when the progress page is hidden through this path.
                if (page == _progress)
                    _progress = null;
            });
        }

        public Task HideAllPopupsAsync()
        {
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                _progress = null;
                // Every modal page goes, including the menu NavigationManager pushes modally and
                // the commissioning page; no callbacks run, since Close is not used.
                while (Navigation.ModalStack.Count > 0)
                    await Navigation.PopModalAsync(false);
            });
        }

        public async Task ShowRetryDialogAsync(string titleKey = null, string messageKey = null, DialogClosedEventHandler closedCallback = null)
        {
            // Keys are localized only when given; Retry reports Confirm.
            var popup = Dialog(titleKey == null ? null : _localization.GetString(titleKey), messageKey == null ? null : _localization.GetString(messageKey), closedCallback, false,
                (_localization.GetString("Button_Cancel"), DialogResult.Cancel), (_localization.GetString("Button_Retry"), DialogResult.Confirm));
            await ShowAsync(popup);
        }

        private PopupPage Dialog(string title, string message, DialogClosedEventHandler closedCallback, bool isRequired, params (string Text, DialogResult Result)[] buttons)
        {
            var popup = new PopupPage(title, message);
            // Adapts the dialog handler to the Action the buttons use; a null callback is allowed.
            AddButtons(popup, r => closedCallback?.Invoke(r), isRequired, buttons);
            return popup;
        }

        private void AddButtons(PopupPage popup, Action<DialogResult> closed, bool isRequired, params (string Text, DialogResult Result)[] buttons)
        {
            foreach (var (text, result) in buttons)
                popup.AddButton(text, () => Close(popup, () => closed(result)));
            // A required popup gets no Dismissed action, so neither back nor the auto-hide timer
            // closes it.
            if (!isRequired)
                popup.Dismissed = () => Close(popup, () => closed(DialogResult.Close));
        }

        private void AddCancelOk(PopupPage popup, Action<DialogResult> closed) => AddButtons(popup, closed, false,
            (_localization.GetString("Button_Cancel"), DialogResult.Cancel), (_localization.GetString("Button_OK"), DialogResult.Confirm));

        /// <summary>
        /// Cancel and OK, where OK first runs apply: an error text it returns stays on the popup.
        /// </summary>
        private void AddValidatedCancelOk(PopupPage popup, DialogClosedEventHandler closed, Func<string> apply)
        {
            popup.AddButton(_localization.GetString("Button_Cancel"), () => Close(popup, () => closed?.Invoke(DialogResult.Cancel)));
            popup.AddButton(_localization.GetString("Button_OK"), () =>
            {
                var error = apply();
                if (error == null)
                    Close(popup, () => closed?.Invoke(DialogResult.Confirm));
                else
                    popup.SetMessageText(error);
            });
            popup.Dismissed = () => Close(popup, () => closed?.Invoke(DialogResult.Close));
        }

        /// <summary>
        /// Button handlers return at once; the callback runs only after the page is off the modal
        /// stack, so a popup the callback opens is pushed above the ones that remain.
        /// </summary>
        private async void Close(IPopup popup, Action closed)
        {
            await HidePopupAsync(popup);
            closed();
        }

        /// <summary>
        /// Index 0 is No and 1 is Yes; nothing is preselected.
        /// </summary>
        private static Picker YesNo(PopupPage popup, string title) => popup.AddPicker(title, new[] { "No", "Yes" });

        private async Task<PopupPage> ShowAsync(PopupPage popup, bool closePopups = false, TimeSpan? autoHide = null)
        {
            // Clearing and pushing happen together on the main thread; the task completes once the
            // popup is pushed, not when it closes.
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                if (closePopups)
                    await HideAllPopupsAsync();
                await Navigation.PushModalAsync(popup, false);
            });
            if (autoHide != null)
                Device.StartTimer(autoHide.Value, () =>
                {
                    if (Navigation.ModalStack.Contains(popup))
                        popup.Dismissed?.Invoke();
                    return false;
                });
            return popup;
        }

        /// <summary>
        /// Labels of an object's simple values.
        /// </summary>
        private static void AddValues(PopupPage popup, object values, string prefix = null)
        {
            // Only simple, non-indexed properties are listed; others are skipped, and a null
            // object adds nothing. Values are formatted by interpolation.
            foreach (var property in values?.GetType().GetProperties().Where(p => IsSimple(p.PropertyType) && p.GetIndexParameters().Length == 0) ?? Enumerable.Empty<System.Reflection.PropertyInfo>())
                popup.AddLabel($"{prefix}{property.Name}: {property.GetValue(values)}");
        }

        /// <summary>
        /// An entry per writable simple value of the object (and of the objects it holds); the returned
        /// action writes the entries back.
        /// </summary>
        private static Action AddEditor(PopupPage popup, object values, string prefix)
        {
            // The empty start lets entries be added with +=, and the actions run in the order
            // their entries were added.
            Action apply = () => { };
            // Only writable, non-indexed properties are offered, nested objects included; a null
            // object adds no entries.
            foreach (var property in values?.GetType().GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0) ?? Enumerable.Empty<System.Reflection.PropertyInfo>())
            {
                // Nullable types are unwrapped, so an int? property is parsed as int.
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (!IsSimple(type))
                {
                    // A nested object's entries are named by path, for example "Schedule.Start",
                    // and writing to that object is added to the same apply.
                    apply += AddEditor(popup, property.GetValue(values), prefix + property.Name + ".");
                    continue;
                }
                // The entry starts with the current value in invariant culture; a null value
                // starts empty.
                var entry = popup.AddEntry(prefix + property.Name, Convert.ToString(property.GetValue(values), CultureInfo.InvariantCulture));
                // Empty text writes null; enum names parse ignoring case; TimeSpan uses invariant
                // format such as "01:30:00"; other types go through Convert.ChangeType. Text that
                // does not parse as the type makes apply throw.
                apply += () => property.SetValue(values, string.IsNullOrEmpty(entry.Text) ? null
                    : type.IsEnum ? Enum.Parse(type, entry.Text, true)
                    : type == typeof(TimeSpan) ? TimeSpan.Parse(entry.Text, CultureInfo.InvariantCulture)
                    : Convert.ChangeType(entry.Text, type, CultureInfo.InvariantCulture));
            }
            return apply;
        }

        /// <summary>
        /// Primitives include bool and char; a nullable counts as simple when its underlying type
        /// does.
        /// </summary>
        private static bool IsSimple(Type type) =>
            type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(TimeSpan) || type == typeof(DateTime)
            || Nullable.GetUnderlyingType(type) != null && IsSimple(Nullable.GetUnderlyingType(type));
    }
}
