/*
 * Drives the screen where a user enters, checks and confirms nameplate values for a sensor's
 * asset, and hands the results to a commissioning scenario. OnCreate picks the scenario from the
 * navigation parameters, resolves a builder and a validator keyed by sensor type, then asks the
 * scenario for the list of nameplate items. Per-item commands validate values, derive related
 * values and move between pages. A summary step validates everything before the scenario's confirm
 * handler runs. Nested scenario classes decide the titles, the item list and whether confirming
 * adds a new asset or edits an existing one through a use case.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Holds the editable nameplate items and switches between a paged edit view and a summary
    /// view; scenario objects read and write its private fields through VM.
    /// </summary>
    public class SetNameplateViewModel : CompositePageBaseViewModel<CommissioningScenario, ISetNameplateScenario>
    {
        #region Private Members
        /// <summary>
        /// Must be initialized before suggested values are converted, so OnCreate awaits
        /// InitializeAsync before any list is built.
        /// </summary>
        private readonly MeasurementUnitUtils _measurementUnitUtils;
        /// <summary>
        /// Shared with every scenario through VM; its Nameplate collection is the stored copy that
        /// validation callbacks and back navigation write values into.
        /// </summary>
        private CommissioningParameters _parameters;
        /// <summary>
        /// Created lazily on the first picture request and reused on later visits to the picture
        /// page.
        /// </summary>
        private AssetPictureParameters _pictureParameters;

        /// <summary>
        /// Resolved per sensor type in BuildSensorDependencies; null until OnCreate has run, so
        /// nothing that uses it may run before that.
        /// </summary>
        private INameplateModelBuilder _nameplateBuilder;
        private INameplateValidator _nameplateValidator;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Nameplate modal information
        /// </summary>
        public ObservableCollection<NameplateModel> NameplateList { get => Get<ObservableCollection<NameplateModel>>(); set => Set(value); }

        /// <summary>
        /// Gets / Sets flag for show / hide the nameplate summary
        /// </summary>
        public bool ShowNameplateSummary { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// Gets / Sets flag for show / hide the nameplate edit pages
        /// </summary>
        public bool ShowNameplateEdit { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// Gets and sets selected index of the nameplate picker.
        /// </summary>
        public int SelectedIndex { get => Get<int>(); set => Set(value); }

        public IAssetImageSet AssetImageSet { get => Get<IAssetImageSet>(); set => Set(value); }

        /// <summary>
        /// Set from the scenario; when false, LoadImage is skipped and StaticImage is shown
        /// instead.
        /// </summary>
        public bool EditImageAllowed { get => Get<bool>(); set => Set(value); }

        public string StaticImage { get => Get<string>(); set=> Set(value); }

        #endregion Public Properties

        #region LocalTexts

        /// <summary>
        /// Nameplate Title
        /// </summary> 
        public string NameplateTitle { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Nameplate summary
        /// </summary>
        public string NameplateSummary { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Lower bound for date pickers, supplied by the current scenario in OnCreate.
        /// </summary>
        public DateTime DatePickerMinimumDate {get => Get<DateTime>(); set => Set(value);}
        #endregion

        /// <summary>
        /// Scenario instances are injected as a set; the one used is chosen later from the
        /// navigation parameters.
        /// </summary>
        public SetNameplateViewModel(MeasurementUnitUtils measurementUnitUtils, IEnumerable<ISetNameplateScenario> scenarios)
            : base(scenarios, default)
        {
            _measurementUnitUtils = measurementUnitUtils;

            // ShowNameplateSummary and ShowNameplateEdit are always set together as opposites in
            // this class, so exactly one view is visible.
            ShowNameplateSummary = false;
            ShowNameplateEdit = true;
            SelectedIndex = 0;

            EditImageAllowed = true;
            StaticImage = null;

            CreateCommand(CmdShowNameplateSummary);
            CreateCommand(CmdDoneAsync);
            CreateCommand(CmdAddNameplatePictureAsync);
            CreateCommand<int>(CmdChangePage, null, true);
            CreateCommand<NameplateModel>(CmdGoNameplateItem);
            CreateCommand<NameplateValueChangedArgs>(CmdValidateNameplateValueAsync);
            CreateCommand<string>(CmdConvertSuggestedValues);
            // Enabled only for bearing number properties, matching the check inside the command
            // itself.
            CreateCommand<string>(CmdGoValueSelectionWizardAsync, CanGoValueSelectionWizardExecute);  
            CreateCommand<string>(CmdGoToQRPageAsync);
        }

        #region ViewModel Methods
        /// <summary>
        /// OnCreate of the ViewModel
        /// </summary>
        /// <param name="navigationData"></param>
        public override async void OnCreate(object navigationData)
        {
            // Navigation data must be CommissioningParameters; it carries the scenario key, sensor
            // type key, asset, firmware version and stored nameplate.
            base.OnCreate(navigationData);

            _parameters = navigationData as CommissioningParameters;
            // Must precede every GetScenario call below.
            SetCurrentScenario(_parameters.Scenario);

            StaticImage = GetScenario().GetStaticImage();
            EditImageAllowed = GetScenario().GetEditImageAllowed();
            NameplateTitle = GetScenario().GetTitle();
            NameplateSummary = GetScenario().GetSummary();
            DatePickerMinimumDate = GetScenario().GetDatePickerMinimumDate();
            
            // Awaited before the list is built because UpdateSuggestedValue converts units through
            // this helper.
            await _measurementUnitUtils.InitializeAsync();

            // Throws NotSupportedException for sensor types without both a builder and a
            // validator, and must run before GetNameplateListAsync because scenarios call
            // VM._nameplateBuilder.
            BuildSensorDependencies();

            if (EditImageAllowed)
            {
                LoadImage();
            }

            // Guarantees a stored nameplate so the merge below and later lookups have a collection
            // to work on.
            _parameters.Nameplate ??= new NameplateData();

            if (_parameters.Asset != null)
            {
                // Asset property values are merged into the stored nameplate before the item list
                // is built, so the items start from the asset's current values.
                _parameters.Nameplate.MergeWith(new NameplateData(_parameters.Asset.AssetProperties));
            }

            // Each scenario builds a different list, e.g. sensor nameplate fields, additional
            // parameters, regreasing or cartridge parameters.
            IEnumerable<NameplateModel> nameplateList = await GetScenario().GetNameplateListAsync();
            NameplateList = new ObservableCollection<NameplateModel>(nameplateList);

            // Fills suggested values for every item now that the list exists.
            OnNameplateListUpdated();
        }

        /// <summary>
        /// In the summary view, back returns to the edit pages and stays on this screen; only from
        /// the edit view does the scenario get its back hook and the page actually close.
        /// </summary>
        public override void OnBackRequested()
        {
            if (ShowNameplateSummary)
            {
                ShowNameplateEdit = true;
                ShowNameplateSummary = false;
            }
            else
            {
                GetScenario().OnBackRequested();

                base.OnBackRequested();
            }
        }

        #endregion ViewModel Methods

        #region Commands
        /// <summary>
        /// Switches to the summary view without validation; validation happens when Done is pressed
        /// again from the summary.
        /// </summary>
        private void CmdShowNameplateSummary()
        {
            ShowNameplateSummary = true;
            ShowNameplateEdit = false;
        }

        private void CmdGoNameplateItem(NameplateModel selectedItem)
        {
            ShowNameplateSummary = false;
            ShowNameplateEdit = true;
            // Jumps the edit pager to the tapped summary entry; an item not in the list gives -1.
            SelectedIndex = NameplateList.IndexOf(selectedItem);
        }

        /// <summary>
        /// Done is a two-step action: the first press from the edit view shows the summary, the
        /// second press from the summary validates all items.
        /// </summary>
        private async Task CmdDoneAsync()
        {
            if (ShowNameplateSummary)
                await ValidateAllNameplatesAsync();
            else
                CmdShowNameplateSummary();
        }
        
        /// <summary>
        /// The same parameter object is passed on every visit, so the picture page sees the state
        /// left by the previous visit.
        /// </summary>
        private async Task CmdAddNameplatePictureAsync()
        {
            if (_pictureParameters == null)
            {
                _pictureParameters = new AssetPictureParameters
                {
                    Asset = _parameters.Asset,
                    AssetImageSet = AssetImageSet,
                    RequestedPictureTypes = RequestedPictureTypes.Nameplate,
                    SavePictures = GetScenario().GetSavePictures(),
                    UnsavedPicturesResult = _parameters.AddPictureRequests,
                };
            }

            // Pictures are requested with the Nameplate type and saved or not according to the
            // scenario.
            await Navigation.GoPageAsync<IPictureListPage>(_pictureParameters);
        }

        /// <summary>
        /// Only the newly shown page's suggestions are recomputed, since they can depend on values
        /// entered on other pages.
        /// </summary>
        private void CmdChangePage(int index)
        {
            UpdateSuggestedValues(index);
        }

        /// <summary>
        /// Moves forward only when validation allows it and the view asked to go next. With five
        /// items, SelectedIndex 3 becomes 4; at index 4 the check 5 &lt; 5 fails and the summary is
        /// shown instead.
        /// </summary>
        private async Task CmdValidateNameplateValueAsync(NameplateValueChangedArgs args)
        {
            bool canGoNext = await ValidateNameplatePropertyAsync(args.PropertyType);

            if (canGoNext && args.GoNext)
            {
                if (SelectedIndex + 1 < NameplateList.Count)
                    SelectedIndex++;
                else
                    CmdShowNameplateSummary();
            }
        }

        /// <summary>
        /// Recomputes suggestions for one item, e.g. after its unit selection changed.
        /// </summary>
        private void CmdConvertSuggestedValues(string propertyType)
        {
            var nameplate = NameplateList.FirstOrDefault(x => x.PropertyType.Equals(propertyType));
            UpdateSuggestedValue(nameplate);
        }

        /// <summary>
        /// Only bearing number properties open the designation page; any other property type does
        /// nothing.
        /// </summary>
        private async Task CmdGoValueSelectionWizardAsync(string propertyType)
        {
            if (AssetPropertyConstants.IsThisBearingNumberProperty(propertyType))
            {
                // The item is handed over as is, so the designation page works on the same model
                // shown here.
                var nameplate = NameplateList.FirstOrDefault(p => p.PropertyType == propertyType);
                await Navigation.GoPageAsync<IBearingDesignationPage>(new BearingDesignationParameters()
                {
                    NameplateTitle = nameplate.PropertyName,
                    BearingNameplateItem = nameplate
                });
            }
        }

        /// <summary>
        /// The property type is kept so the scanned code is applied to the item that started the
        /// scan.
        /// </summary>
        private async Task CmdGoToQRPageAsync(string propertyType)
        {
            await ReadQRCodeAsync(propertyType);
        }


        #endregion Commands

        #region Private Methods

        /// <summary>
        /// With no index every item is refreshed; with an index only the item at that position is,
        /// e.g. index 2 refreshes only the third item.
        /// </summary>
        private void UpdateSuggestedValues(int? index = null)
        {
            // Does nothing while NameplateList is still null.
            NameplateList?.Where((nameplate, i) => !index.HasValue || index == i)
                          .Foreach(nameplate => UpdateSuggestedValue(nameplate));
        }

        /// <summary>
        /// Updates Suggested values for a nameplate
        /// </summary>
        /// <param name="nameplate"></param>
        private void UpdateSuggestedValue(NameplateModel nameplate)
        {
            // Items are looked up in the builder's asset type properties by PropertyType to get
            // their suggestions and precision.
            if (nameplate == null)
                return;

            // fetch required details
            var assetType = _nameplateBuilder.AssetTypeProperties.FirstOrDefault(x => x.AssetPropertyType.Equals(nameplate.PropertyType));

            // When the property has no suggestions, the item's existing SuggestedPrimaryValues are
            // left untouched.
            if (!assetType.SuggestedValues.Any())
                return;

            // All suggestions of one property share the precision of that property.
            var format = StringUtils.CreateFormatForPrecision(assetType.AssetPropertyPrecision);

            var suggestedValues = new ObservableCollection<string>();
            // Builds a new collection and assigns it once at the end, replacing the previous
            // suggestions as a whole.
            foreach (var suggestedValue in assetType.SuggestedValues)
            {
                // Suggestions tied to other properties are included only when those properties
                // currently hold a matching value.
                if (CheckSuggestedValueValidity(suggestedValue))
                {
                    var convertedValue = suggestedValue.Value?.ToString();

                    // Conversion happens only for items with a unit group; unitless suggestions
                    // keep their stored text.
                    if (_measurementUnitUtils != null && nameplate.UnitGroup?.MeasurementUnitGroupID != null)
                    {
                        // The stored suggested value is converted from imperial into the unit
                        // standard of the item's current secondary value, such as its selected
                        // unit, before it is formatted.
                        var unitStandard = _measurementUnitUtils.GetUnitStandard(nameplate.UnitGroup.MeasurementUnitGroupID, nameplate.SecondaryValue);
                        convertedValue = _measurementUnitUtils.GetConvertedValue(convertedValue,
                           nameplate.UnitGroup.MeasurementUnitGroupID, MeasurementUnitStandard.Imperial, unitStandard);
                    }

                    // Numeric text is reformatted with the precision format; other text passes
                    // through.
                    var suggestedValueWithFormat = GetFormattedSuggestedValue(convertedValue, format);

                    suggestedValues.Add(suggestedValueWithFormat);
                }
            }
            nameplate.SuggestedPrimaryValues = suggestedValues;
        }

        /// <summary>
        /// Returns true when a suggestion has no related properties. Otherwise related entries are
        /// grouped by property type: within a group any one matching value is enough, and every
        /// group must match. Example: groups A={x,y}, B={z}; with A=y and B=z it is valid, with B=w
        /// it is not.
        /// </summary>
        private bool CheckSuggestedValueValidity(AssetPropertySuggestedValue suggestedValue)
        {
            if (suggestedValue?.RelatedProperties?.Any() is not true)
                return true;

            // Starts false, but only matters after the loop, which runs at least once because the
            // list is known to be non-empty here.
            bool isValid = false;
            var relatedPropertyGroups = suggestedValue.RelatedProperties.GroupBy(p => p.AssetPropertyType);
            foreach (var relatedPropertyGroup in relatedPropertyGroups)
            {
                // Reset per group so a match in an earlier group cannot carry over.
                isValid = false;

                // The related property's current primary value in the edit list; a missing item or
                // empty value matches nothing.
                string value = NameplateList.FirstOrDefault(x => x.PropertyType.Equals(relatedPropertyGroup.Key))?.PrimaryValue;

                foreach (var group in relatedPropertyGroup)
                {
                    // An empty or missing value never matches, so the whole suggestion is filtered
                    // out.
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (value.Equals(group.AssetPropertyValue?.ToString()))
                        {
                            isValid = true;
                            break;
                        }
                    }
                }

                // Stops at the first group without a match, since all groups must match.
                if (!isValid)
                {
                    break;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Parses with the project's double parser and renders with LocalizeUtils so the output
        /// follows the localized number style.
        /// </summary>
        private string GetFormattedSuggestedValue(string value, string format)
        {
            if (value.TryParseDouble(out double numericValue))
            {
                // if value can be converted to numeric then format it
                return LocalizeUtils.ToString(numericValue, format);
            }

            return value;
        }

        /// <summary>
        /// Validates the all nameplate items entered by the user.
        /// </summary>
        /// <returns></returns>
        private async Task ValidateAllNameplatesAsync()
        {
            (bool isValid, string message) = await _nameplateValidator.ValidateAllAsync(NameplateList, _parameters.FirmwareVersion);

            // Valid with a message means the values pass but need a warning; the user can proceed
            // or cancel. Valid with no message confirms at once. Invalid shows only the message
            // and stays on the summary.
            if (isValid)
            {
                if (!string.IsNullOrEmpty(message))
                {
                    var title = Localization.GetString(StringResources.Title_CheckConfiguration);
                    var cancelMessage = Localization.GetString(StringResources.Button_Cancel);
                    var okMessage = Localization.GetString(StringResources.Text_Proceed);

                    // Button labels are upper-cased; the scenario's confirm handler runs only on
                    // OK, while Cancel leaves the user on the summary.
                    await Popup.ShowMessageAsync(title, message, cancelMessage.ToUpper(), okMessage.ToUpper(), (DialogResult result) =>
                    {
                        if (result == DialogResult.OK)
                            GetScenario().OnNameplateConfirmed();
                    });
                }
                else
                {
                    GetScenario().OnNameplateConfirmed();
                }
            }
            else
            {
                await Popup.ShowMessageAsync(message);
            }
        }

        /// <summary>
        /// Validates the nameplate property against min and max values.
        /// </summary>
        /// <param name="propertyType"></param>
        /// <returns></returns>
        private async Task<bool> ValidateNameplatePropertyAsync(string propertyType)
        {
            // The value check runs against the validator for the item with the given property
            // type; an unknown type returns false without any popup.
            var canGoNext = false;

            var nameplate = NameplateList.FirstOrDefault(x => x.PropertyType.Equals(propertyType));

            if (nameplate != null)
            {
                (bool isValid, string message) = await _nameplateValidator.ValidateValueAsync(nameplate);

                var hasMessage = !string.IsNullOrEmpty(message);

                // Computed before any popup, so a warning message blocks moving forward even when
                // the value is valid.
                canGoNext = CanGoNext(nameplate, isValid, hasMessage);

                // On a valid value, related values are recalculated from a fresh snapshot of the
                // stored nameplate merged with the current list.
                if (isValid)
                {
                    if (hasMessage)
                        await Popup.ShowMessageAsync(message: message);

                    // The false flag is passed here, as it is for cartridge replacement and QR
                    // scans, unlike the true used when assets are finally saved or edited.
                    var nameplateData = _nameplateBuilder.BuildUpdatedNameplateDataForSensor(_parameters.Nameplate, NameplateList, false);
                    // OnRelevantNameplateValueHandler receives each derived value and writes it
                    // into the stored nameplate.
                    await _nameplateValidator.CalculateRelevantValuesAsync(nameplate, NameplateList, nameplateData, _parameters.FirmwareVersion, OnRelevantNameplateValueHandler);
                }
                else if (hasMessage)
                {
                    // An invalid value with a message is reset to the stored value for that
                    // property, which may be null when none exists.
                    await Popup.ShowMessageAsync(message: message);

                    var assetProp = _parameters.Nameplate?.FirstOrDefault(p => p.AssetPropertyType == nameplate.PropertyType);

                    _nameplateBuilder.ResetNameplateItemValue(nameplate, assetProp);
                }
            }

            return canGoNext;
        }

        /// <summary>
        /// Only property types already present in the stored nameplate are updated; derived values
        /// for other types are dropped.
        /// </summary>
        private void OnRelevantNameplateValueHandler(string propertyType, string propertyValue)
        {
            var assetProp = _parameters.Nameplate.FirstOrDefault(p => p.AssetPropertyType == propertyType);
            if (assetProp != null)
            {
                // Motor type needs a user decision, so it goes through HandleMotorTypeChange
                // instead of being written directly.
                switch (propertyType)
                {
                    case AssetPropertyConstants.MotorType:
                        HandleMotorTypeChange(assetProp, propertyValue);
                        break;

                    default:
                        assetProp.AssetPropertyValue = propertyValue;
                        break;
                }
            }
        }

        /// <summary>
        /// All checks must pass: the item allows moving on, validation passed, there is no message,
        /// the primary value is filled and, when secondary choices exist, one is selected. Example:
        /// an item offering units but with no unit chosen returns false.
        /// </summary>
        private bool CanGoNext(NameplateModel nameplate, bool isValid, bool hasMessage)
        {
            // presense validation checks
            var validPrimaryValue = !string.IsNullOrEmpty(nameplate.PrimaryValue);
            var hasSecondaryValues = nameplate.AvailableSecondaryValues?.Any() == true;
            // Items without secondary choices pass this check even when SecondaryValue is empty.
            var validSecondaryValue = !(hasSecondaryValues && string.IsNullOrEmpty(nameplate.SecondaryValue));

            var canGoNext = nameplate.CanGoNext && isValid && validPrimaryValue && !hasMessage && validSecondaryValue;
            return canGoNext;
        }

        /// <summary>
        /// "Induction" is written directly. Any other value opens the synchronous settings dialog,
        /// unless the stored value is already "Synchronous", in which case nothing changes and no
        /// dialog appears.
        /// </summary>
        private void HandleMotorTypeChange(AssetPropertyResponse motorTypeNameplate, string propertyValue)
        {
            if (propertyValue == "Induction")
            {
                motorTypeNameplate.AssetPropertyValue = "Induction";
            }
            else if (motorTypeNameplate.AssetPropertyValue != "Synchronous")
            {
                ShowSynchronousMotorPopup(motorTypeNameplate);
            }
        }

        /// <summary>
        /// Returns to the caller before the dialog closes; the stored motor type is set only in the
        /// dialog callback.
        /// </summary>
        private async void ShowSynchronousMotorPopup(AssetPropertyResponse motorTypeNameplate)
        {
            await Popup.ShowMessageAsync(
                title: Localization.GetString(StringResources.Title_SynchronousMotorSettings),
                message: Localization.GetString(StringResources.Text_SynchronousMotorSettings),
                cancelText: Localization.GetString(StringResources.Text_Induction),
                confirmText: Localization.GetString(StringResources.Text_Synchronous),
                closedCallback: async result =>
                {
                    // Confirm keeps the motor synchronous; cancel falls back to "Induction" and
                    // then shows a single-button warning.
                    if (result == DialogResult.OK)
                    {
                        motorTypeNameplate.AssetPropertyValue = "Synchronous";
                    }
                    else
                    {
                        motorTypeNameplate.AssetPropertyValue = "Induction";

                        await Popup.ShowMessageAsync(
                            title: Localization.GetString(StringResources.Text_Warning),
                            message: Localization.GetString(StringResources.Text_SynchronousMotorWarning),
                            cancelText: null,
                            confirmText: Localization.GetString(StringResources.Button_OK));
                    }
                });
        }

        /// <summary>
        /// The progress indicator is shown before the permission check and hidden after navigation
        /// is awaited; when camera access is refused nothing else happens.
        /// </summary>
        private async Task ReadQRCodeAsync(string propertyType)
        {
            await Popup.ShowProgressAsync();

            var isGranted = await PermissionUtils.CheckPermissionAsync(PermissionType.Camera);

            if (isGranted)
            {
                // The scan page calls ScanEndAction with the read code, which triggers the return
                // handling below.
                await Navigation.GoPageAsync<IBarcodeScanPage>(new BarcodeScanParameters
                {
                    ScanEndAction = qrCode =>
                    {
                        OnReturnFromBarcodScanPage(qrCode, propertyType);
                    },

                    Title = GetBarcodeScanPageTitle(propertyType),
                });
            }

            await Popup.HideProgressAsync();
        }

        /// <summary>
        /// Runs from the scan page callback and returns before its awaits complete. The scan page
        /// is closed first so any dialog shown next appears on this screen.
        /// </summary>
        private async void OnReturnFromBarcodScanPage(string qrCode, string propertyType)
        {
            // closes the current Barcode Scan page
            await Navigation.GoBackAsync();

            // sets the qrcode value
            var nameplateModel = NameplateList.FirstOrDefault(p => p.PropertyType == propertyType);
            (bool hasSetQRCodeValues, string message) = _nameplateBuilder.SetNameplateQRValue(nameplateModel, qrCode, NameplateList);

            // The builder may fill several items from one code and reports whether the code could
            // be mapped.
            if (!hasSetQRCodeValues)
            {
                // QR code has values that could not be mapped to the nameplate items
                var title = Localization.GetString(StringResources.Title_QRCodeScanError);
                // The builder's own message is preferred; the generic scan error text is used only
                // when it returned none.
                var messageText = message ?? Localization.GetString(StringResources.Text_QRCodeScanError);
                var cancelText = Localization.GetString(StringResources.Button_Cancel);
                var okText = Localization.GetString(StringResources.Button_Retry);

                // Retry starts a new scan for the same property; cancel leaves the items as the
                // builder left them.
                await Popup.ShowMessageAsync(title, messageText, cancelText, okText, async (DialogResult dialogResult) =>
                {
                    if (dialogResult == DialogResult.OK)
                        await ReadQRCodeAsync(propertyType);
                });
            }
            else
            {
                // Built after the QR values are applied, so the snapshot includes them.
                var nameplateData = _nameplateBuilder.BuildUpdatedNameplateDataForSensor(_parameters.Nameplate, NameplateList, false);
                // No remote data is fetched for values read from a QR code, unlike manual entry.
                await _nameplateValidator.CalculateRelevantValuesAsync(nameplateModel, NameplateList, nameplateData, _parameters.FirmwareVersion, OnRelevantNameplateValueHandler, isRemoteDataRequired: false);

                // Shows the builder's message for a successful scan.
                await Popup?.ShowMessageAsync(message: message);
            }
        }

        /// <summary>
        /// Bearing properties are checked before cartridge properties; anything else gets the
        /// generic scan title.
        /// </summary>
        private string GetBarcodeScanPageTitle(string propertyType)
        {
            if (AssetPropertyConstants.IsSALTBearingProperty(propertyType))
            {
                return Localization.GetString(StringResources.Title_ScanPassportQRCode);
            }

            if (AssetPropertyConstants.IsSALTCartridgeProperty(propertyType))
            {
                return Localization.GetString(StringResources.Title_ScanCartridgeQRCode);
            }

            return Localization.GetString(StringResources.Title_ScanQRCode);
        }

        /// <summary>
        /// Sets the specific sensor nameplate dependencies from the specific deependency injection "Key".
        /// </summary>
        private void BuildSensorDependencies()
        {
            // Both services must be registered for the sensor type key, which IsSupported checks
            // before either is resolved.
            if (!IsSupported(_parameters.SensorTypeKey))
            {
                throw new NotSupportedException($"{nameof(INameplateModelBuilder)} and {nameof(INameplateValidator)} should be implemented for {_parameters.SensorTypeKey}");
            }

            // Keyed resolution gives each sensor type its own builder and validator.
            _nameplateBuilder = DependencyManager.ResolveKeyed<INameplateModelBuilder>(_parameters.SensorTypeKey);
            _nameplateValidator = DependencyManager.ResolveKeyed<INameplateValidator>(_parameters.SensorTypeKey);
        }

        /// <summary>
        /// Runs only once per view model because it does nothing when AssetImageSet is already set;
        /// it returns before the image fetch finishes.
        /// </summary>
        private async void LoadImage()
        {
            if (AssetImageSet == null)
            {
                // An existing asset serves as the image set; otherwise the set passed in the
                // parameters or a new empty set is used.
                AssetImageSet = _parameters.Asset ?? _parameters.AssetImageSet ?? new AssetImageSet();
                // A nameplate image is fetched only for an asset with a UniqueID and no image yet.
                if (AssetImageSet.NameplateImageSource == null && _parameters.Asset?.UniqueID != null)
                {
                    AssetImageSet.NameplateImageSource = await PictureUtils.GetNameplateImageAsync(_parameters.Asset);
                }
            }
        }

        private void OnNameplateListUpdated()
        {
            UpdateSuggestedValues();
        }

        /// <summary>
        /// Copies each item's primary value back into the stored nameplate, matching property types
        /// without regard to case; items with no stored counterpart are skipped, and secondary
        /// values are not copied.
        /// </summary>
        private void SaveNameplateChangesInParameters()
        {
            if (NameplateList != null)
            {
                foreach (var item in NameplateList)
                {
                    var nameplate = _parameters.Nameplate?.FirstOrDefault(p => p.AssetPropertyType.Equals(item.PropertyType, StringComparison.OrdinalIgnoreCase));

                    if (nameplate != null)
                        nameplate.AssetPropertyValue = item.PrimaryValue;
                }
            }
        }
        #endregion Private Methods

        #region Helpers

        /// <summary>
        /// Used as the can-execute check for the value selection wizard command.
        /// </summary>
        private bool CanGoValueSelectionWizardExecute(string propertyType)
        {
            return AssetPropertyConstants.IsThisBearingNumberProperty(propertyType);
        }

        /// <summary>
        /// Also usable without an instance, e.g. to check a sensor type before navigating here.
        /// </summary>
        public static bool IsSupported(SensorTypeKey sensorTypeKey)
        {
            return DependencyManager.IsSupported<INameplateModelBuilder>(sensorTypeKey) && DependencyManager.IsSupported<INameplateValidator>(sensorTypeKey);
        }

        #endregion Helpers

        #region Scenarios
        /// <summary>
        /// Adds a new asset. On the first confirmation it offers optional fields when the builder
        /// has any; after they are shown, or if declined, the asset is created.
        /// </summary>
        private class AddAssetScenario : ViewModelScenarioBase<SetNameplateViewModel>, ISetNameplateScenario
        {
            private readonly AddAssetUseCase _addAssetUseCase;
            private readonly PackageDropRepository _packageDropRepo;
            /// <summary>
            /// Set once optional fields have been appended so the prompt is not shown a second
            /// time.
            /// </summary>
            private bool _showingOptionalNameplate;

            /// <summary>
            /// Matched against the scenario key in the navigation parameters to pick this scenario.
            /// </summary>
            public CommissioningScenario Key => CommissioningScenario.AddAsset;

            public AddAssetScenario(AddAssetUseCase addAssetUseCase, PackageDropRepository packageDropRepository)
            {
                _addAssetUseCase = addAssetUseCase;
                _packageDropRepo = packageDropRepository;
                _showingOptionalNameplate = false;
            }

            string ISetNameplateScenario.GetTitle()
            {
                return VM.Localization.GetString(StringResources.Title_Nameplate);
            }

            string ISetNameplateScenario.GetSummary()
            {
                return VM.Localization.GetString(StringResources.Title_Summary);
            }

            bool ISetNameplateScenario.GetEditImageAllowed()
            {
                return true;
            }

            string ISetNameplateScenario.GetStaticImage()
            {
                return null;
            }

            bool ISetNameplateScenario.GetSavePictures()
            {
                return false;
            }

            /// <summary>
            /// Builds the list from the stored nameplate, which OnCreate has already merged with
            /// asset properties.
            /// </summary>
            async Task<IEnumerable<NameplateModel>> ISetNameplateScenario.GetNameplateListAsync()
            {
                return await VM._nameplateBuilder.BuildSensorNameplateParametersAsync(VM._parameters.Nameplate, VM._parameters.FirmwareVersion);
            }

            /// <summary>
            /// Keeps entered values in the shared parameters so they survive going back.
            /// </summary>
            void ISetNameplateScenario.OnBackRequested()
            {
                VM.SaveNameplateChangesInParameters();
            }

            void ISetNameplateScenario.OnNameplateConfirmed()
            {
                // The second confirmation, after optional fields were shown, goes straight to
                // AddAsset.
                if (!_showingOptionalNameplate && VM._nameplateBuilder.HasOptionalFields())
                    AskIfWantToSetOptionalNameplateFields();
                else
                    AddAsset();
            }

            private async void AskIfWantToSetOptionalNameplateFields()
            {
                await VM.Popup.ShowMessageAsync(
                    VM.Localization.GetString(StringResources.Dialog_Title_Optional_Parameters),
                    VM.Localization.GetString(StringResources.Dialog_Description_Optional_Parameters),
                    VM.Localization.GetString(StringResources.Button_Not_Now),
                    VM.Localization.GetString(StringResources.Button_OK), r =>
                    {
                        // OK shows the optional fields for editing; "not now" adds the asset with
                        // the current items.
                        if (r == Contracts.DialogResult.OK)
                            ShowOptionalNameplateParameters();
                        else
                            AddAsset();
                    });
            }

            /// <summary>
            /// The optional items are appended after the current ones, and the pager moves to the
            /// first new one. Example: with six items, index is 6, which is the first appended
            /// optional item.
            /// </summary>
            private async void ShowOptionalNameplateParameters()
            {
                _showingOptionalNameplate = true;

                // Captured before appending so it points at the first new item.
                var index = VM.NameplateList.Count;
                var optionals = await VM._nameplateBuilder.BuildAdditionalParametersAsync(VM._parameters.Nameplate, VM._parameters.FirmwareVersion, VM.NameplateList);
                VM.NameplateList.AddAll(optionals);

                // Suggested values are recomputed for the whole list, including the new items, and
                // the view returns to editing.
                VM.SelectedIndex = index;
                VM.OnNameplateListUpdated();
                VM.ShowNameplateSummary = false;
                VM.ShowNameplateEdit = true;
            }

            /// <summary>
            /// Sensor nameplate data and server properties are built separately; the new asset is
            /// assembled from the parameters, session, asset type name and properties, then passed
            /// to the add use case with pictures, features and sensor data.
            /// </summary>
            private async void AddAsset()
            {
                var nameplate = VM._nameplateBuilder.BuildUpdatedNameplateDataForSensor(VM._parameters.Nameplate, VM.NameplateList, true);

                // Includes items updated outside this screen, from the parameters.
                var updatedAssetProperties = GetUpdatedAssetProperties();

                // The asset type name is looked up from the sensor type key's asset type.
                var assetTypeName = await _packageDropRepo.GetAssetTypeNameAsync(VM._parameters.SensorTypeKey.AssetType);

                // The existing asset from the parameters is also passed, as is the unmonitored
                // asset in the use case parameters below.
                AssetExtendedResponse newAsset = AssetUtils.BuildNewAsset(VM._parameters, VM.SessionStore, assetTypeName, updatedAssetProperties, VM._parameters.Asset);

                await _addAssetUseCase.ExecuteAsync(new AddAssetUseCase.Parameter
                {
                    AddAssetRequest = newAsset,
                    UnmonitoredAsset = VM._parameters.Asset,
                    PictureRequests = VM._parameters.AddPictureRequests,
                    FeatureRequests = VM._parameters.SensorFeatureRequests,
                    ResetSensor = VM._parameters.ResetSensor,
                    NameplateForSensor = nameplate,
                    SensorResponse = VM._parameters.SensorResponse
                });
            }

            /// <summary>
            /// Combines the visible items with UpdatedNameplateItems from the parameters when they
            /// exist, then converts them into server properties with the true flag.
            /// </summary>
            private List<AssetPropertyResponse> GetUpdatedAssetProperties()
            {
                var nameplateItems = new List<NameplateModel>(VM.NameplateList);

                if (VM._parameters.UpdatedNameplateItems != null)
                    nameplateItems.AddAll(VM._parameters.UpdatedNameplateItems);

                var updatedAssetProperties = VM._nameplateBuilder.BuildUpdatedNameplateDataForServer(nameplateItems, VM._parameters.Nameplate, true);
                return updatedAssetProperties;
            }
        }

        /// <summary>
        /// Edits the asset's additional information; it sends only server properties and supplies
        /// no sensor nameplate data.
        /// </summary>
        private class EditAdditionalInfoScenario : EditBaseScenario, ISetNameplateScenario
        {
            public EditAdditionalInfoScenario(EditAssetUseCase editAssetUseCase)
                : base(editAssetUseCase)
            {
            }

            public CommissioningScenario Key => CommissioningScenario.EditAdditionalInfo;

            string ISetNameplateScenario.GetTitle()
            {
                return VM.Localization.GetString(StringResources.Title_Additional_Information);
            }

            string ISetNameplateScenario.GetSummary()
            {
                return VM.Localization.GetString(StringResources.Title_Summary);
            }

            bool ISetNameplateScenario.GetEditImageAllowed()
            {
                return true;
            }

            string ISetNameplateScenario.GetStaticImage()
            {
                return null;
            }

            bool ISetNameplateScenario.GetSavePictures()
            {
                return true;
            }

            async Task<IEnumerable<NameplateModel>> ISetNameplateScenario.GetNameplateListAsync()
            {
                // Builds additional parameters only, without the existing list that the add
                // scenario passes.
                return await VM._nameplateBuilder.BuildAdditionalParametersAsync(VM._parameters.Nameplate, VM._parameters.FirmwareVersion);
            }

            void ISetNameplateScenario.OnBackRequested()
            {
            }

            void ISetNameplateScenario.OnNameplateConfirmed()
            {
                EditAsset();
            }

            /// <summary>
            /// Uses only the visible items with the false flag, unlike the nameplate edit which
            /// adds UpdatedNameplateItems and uses true.
            /// </summary>
            protected override IEnumerable<AssetPropertyResponse> GetUpdatedAssetProperties()
            {
                return VM._nameplateBuilder.BuildUpdatedNameplateDataForServer(VM.NameplateList, VM._parameters.Nameplate, false);
            }

            protected override NameplateData GetNameplateForSensor()
            {
                return null;
            }

            protected override string GetSuccessMessage()
            {
                return VM.Localization.GetString(StringResources.Text_EditAdditionalInfoSuccess);
            }
        }

        /// <summary>
        /// Edits nameplate values; it is the only shown scenario that asks the edit use case to
        /// write commissioning settings.
        /// </summary>
        private class EditNameplateInfoScenario : EditBaseScenario, ISetNameplateScenario
        {
            public EditNameplateInfoScenario(EditAssetUseCase editAssetUseCase)
                : base(editAssetUseCase)
            {
            }

            public CommissioningScenario Key => CommissioningScenario.EditNameplateInfo;

            string ISetNameplateScenario.GetTitle()
            {
                return VM.Localization.GetString(StringResources.Title_Nameplate);
            }

            string ISetNameplateScenario.GetSummary()
            {
                return VM.Localization.GetString(StringResources.Title_Summary);
            }

            bool ISetNameplateScenario.GetEditImageAllowed()
            {
                return true;
            }

            string ISetNameplateScenario.GetStaticImage()
            {
                return null;
            }

            bool ISetNameplateScenario.GetSavePictures()
            {
                return true;
            }

            async Task<IEnumerable<NameplateModel>> ISetNameplateScenario.GetNameplateListAsync()
            {
                return await VM._nameplateBuilder.BuildSensorNameplateParametersAsync(VM._parameters.Nameplate, VM._parameters.FirmwareVersion);
            }

            void ISetNameplateScenario.OnBackRequested()
            {
                VM.SaveNameplateChangesInParameters();
            }

            void ISetNameplateScenario.OnNameplateConfirmed()
            {
                // True requests writing commissioning settings along with the edit.
                EditAsset(true);
            }

            /// <summary>
            /// Visible items are combined with UpdatedNameplateItems when present, as in the add
            /// scenario.
            /// </summary>
            protected override IEnumerable<AssetPropertyResponse> GetUpdatedAssetProperties()
            {
                var nameplateItems = new List<NameplateModel>(VM.NameplateList);

                if (VM._parameters.UpdatedNameplateItems != null)
                    nameplateItems.AddAll(VM._parameters.UpdatedNameplateItems);

                var updatedAssetProperties = VM._nameplateBuilder.BuildUpdatedNameplateDataForServer(nameplateItems, VM._parameters.Nameplate, true);
                return updatedAssetProperties;
            }

            /// <summary>
            /// Sensor nameplate data is built with the true flag, like the add scenario.
            /// </summary>
            protected override NameplateData GetNameplateForSensor()
            {
                return VM._nameplateBuilder.BuildUpdatedNameplateDataForSensor(VM._parameters.Nameplate, VM.NameplateList, true);
            }

            protected override string GetSuccessMessage()
            {
                return VM.Localization.GetString(StringResources.Text_EditNameplateInfoSuccess);
            }
        }

        /// <summary>
        /// Edits regreasing, or oil change for gearing assets; text, image and success message all
        /// depend on the asset type, and the image cannot be edited.
        /// </summary>
        private class EditRegreasingScenario : EditBaseScenario, ISetNameplateScenario
        {
            public EditRegreasingScenario(EditAssetUseCase editAssetUseCase)
                : base(editAssetUseCase)
            {
            }

            public CommissioningScenario Key => CommissioningScenario.EditRegreasing;

            string ISetNameplateScenario.GetTitle()
            {
                // Gearing gets the oil change title; every other asset type gets the regreasing
                // title.
                return VM._parameters.Asset.AssetType == Common.DataModels.Enums.AssetTypeId.Gearing ? VM.Localization.GetString(StringResources.Title_ConfigureOilChange) : VM.Localization.GetString(StringResources.Title_Regreasing);
            }

            string ISetNameplateScenario.GetSummary()
            {
                return VM._parameters.Asset.AssetType == Common.DataModels.Enums.AssetTypeId.Gearing ? VM.Localization.GetString(StringResources.Title_ConfigureOilChange) : VM.Localization.GetString(StringResources.Title_Regreasing);
            }

            bool ISetNameplateScenario.GetEditImageAllowed()
            {
                return false;
            }

            string ISetNameplateScenario.GetStaticImage()
            {
                // Bearing and gearing each have their own image; any other type uses the motor
                // image.
                string staticImageFile = VM._parameters.Asset.AssetType switch
                {
                    Common.DataModels.Enums.AssetTypeId.Bearing => "regreasing_bearing.png",
                    Common.DataModels.Enums.AssetTypeId.Gearing => "oil_change_gearing.png",
                    _ => "regreasing_motor.png"
                };

                return staticImageFile;
            }

            bool ISetNameplateScenario.GetSavePictures()
            {
                return true;
            }

            async Task<IEnumerable<NameplateModel>> ISetNameplateScenario.GetNameplateListAsync()
            {
                // Items come from the builder's regreasing parameters.
                return await VM._nameplateBuilder.BuildRegreasingParametersAsync(VM._parameters.Nameplate, VM._parameters.FirmwareVersion);
            }

            void ISetNameplateScenario.OnBackRequested()
            {
            }

            void ISetNameplateScenario.OnNameplateConfirmed()
            {
                EditAsset();
            }

            protected override IEnumerable<AssetPropertyResponse> GetUpdatedAssetProperties()
            {
                return VM._nameplateBuilder.BuildUpdatedNameplateDataForServer(VM.NameplateList, VM._parameters.Nameplate, false);
            }

            protected override NameplateData GetNameplateForSensor()
            {
                return null;
            }

            protected override string GetSuccessMessage()
            {
                return VM._parameters.Asset.AssetType == Common.DataModels.Enums.AssetTypeId.Gearing ? VM.Localization.GetString(StringResources.Text_ConfigureOilChangeSuccess) : VM.Localization.GetString(StringResources.Text_EditRegreasingSuccess);
            }

            /// <summary>
            /// Moving parts allow any date from a fixed early minimum; other asset types allow
            /// dates back to three months before the current local time.
            /// </summary>
            public DateTime GetDatePickerMinimumDate() 
            {
                if (VM._parameters.Asset.AssetType == Common.DataModels.Enums.AssetTypeId.MovingPart)
                    return new DateTime(1970, 1, 1);
                else 
                    return DateTime.Now.AddMonths(-3); 

            }
        }

        /// <summary>
        /// Replaces a cartridge with a static image and no picture saving; it sends both server
        /// properties and sensor nameplate data.
        /// </summary>
        private class ReplaceCartridgeScenario : EditBaseScenario, ISetNameplateScenario
        {
            public ReplaceCartridgeScenario(EditAssetUseCase editAssetUseCase)
                : base(editAssetUseCase)
            {
            }

            public CommissioningScenario Key => CommissioningScenario.ReplaceCartridge;

            string ISetNameplateScenario.GetTitle()
            {
                return VM.Localization.GetString(StringResources.Text_ReplaceCartridge);
            }

            string ISetNameplateScenario.GetSummary()
            {
                return VM.Localization.GetString(StringResources.Title_Summary);
            }

            bool ISetNameplateScenario.GetEditImageAllowed()
            {
                return false;
            }

            string ISetNameplateScenario.GetStaticImage()
            {
                return "replace_cartridge_static.png";
            }

            bool ISetNameplateScenario.GetSavePictures()
            {
                return false;
            }

            async Task<IEnumerable<NameplateModel>> ISetNameplateScenario.GetNameplateListAsync()
            {
                return await VM._nameplateBuilder.BuildCartridgeParametersAsync(VM._parameters.Nameplate, VM._parameters.FirmwareVersion);
            }

            void ISetNameplateScenario.OnBackRequested()
            {
            }

            void ISetNameplateScenario.OnNameplateConfirmed()
            {
                EditAsset();
            }

            protected override IEnumerable<AssetPropertyResponse> GetUpdatedAssetProperties()
            {
                return VM._nameplateBuilder.BuildUpdatedNameplateDataForServer(VM.NameplateList, VM._parameters.Nameplate, false);
            }

            /// <summary>
            /// Built with the false flag, unlike the nameplate edit scenario.
            /// </summary>
            protected override NameplateData GetNameplateForSensor()
            {
                return VM._nameplateBuilder.BuildUpdatedNameplateDataForSensor(VM._parameters.Nameplate, VM.NameplateList, false);
            }

            protected override string GetSuccessMessage()
            {
                return VM.Localization.GetString(StringResources.Text_ReplaceCartridgeSuccess);
            }
        }

        /// <summary>
        /// Shared edit flow: subclasses supply the server properties, the sensor nameplate and the
        /// success text, and this class runs the edit use case and handles its callbacks.
        /// </summary>
        private abstract class EditBaseScenario : ViewModelScenarioBase<SetNameplateViewModel>, EditAssetUseCase.ICallback
        {
            private readonly EditAssetUseCase _editAssetUseCase;

            public EditBaseScenario(EditAssetUseCase editAssetUseCase)
            {
                _editAssetUseCase = editAssetUseCase;
            }

            protected abstract IEnumerable<AssetPropertyResponse> GetUpdatedAssetProperties();

            protected abstract NameplateData GetNameplateForSensor();

            protected abstract string GetSuccessMessage();

            /// <summary>
            /// Progress stays visible until the use case calls back with success or error; both
            /// callbacks hide it.
            /// </summary>
            protected async void EditAsset(bool writeCommissioningSettings = false)
            {
                await VM.Popup.ShowProgressAsync();
                var updatedAssetProperties = GetUpdatedAssetProperties();
                // This scenario is passed as the callback, so results arrive through the ICallback
                // methods below.
                await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters
                {
                    Asset = VM._parameters.Asset,
                    EditRequest = new EditAssetRequest(VM._parameters.Asset, updatedAssetProperties)
                    {
                        FirmwareVersion = VM._parameters.FirmwareVersion
                    },
                    NameplateForSensor = GetNameplateForSensor(),
                    WriteCommissioningSettings = writeCommissioningSettings
                }, this);
            }

            /// <summary>
            /// After the auto-hiding success message, the parameters are flagged as updated and
            /// navigation returns to the asset dashboard.
            /// </summary>
            async void EditAssetUseCase.ICallback.OnEditAssetSuccess(AssetExtendedResponse response)
            {
                await VM.Popup.HideProgressAsync();
                await VM.Popup.ShowSuccessMessageAndAutoHideAsync(GetSuccessMessage(),
                    () =>
                    {
                        // Tells the caller through the shared parameters that the asset changed.
                        VM._parameters.IsAssetUpdatedResult = true;
                        ReturnToAssetPage();
                    });
            }

            /// <summary>
            /// The error dialog has only an OK button, and closing it returns to the dashboard.
            /// </summary>
            async void EditAssetUseCase.ICallback.OnEditAssetError(string error)
            {
                await VM.Popup.HideProgressAsync();
                await VM.Popup.ShowMessageAsync(VM.Localization.GetString(StringResources.Text_Error), error, null, VM.Localization.GetString(StringResources.Button_OK), (DialogResult dialogResult) =>
                {
                    ReturnToAssetPage();
                });
            }

            /// <summary>
            /// Returns to the asset dashboard page.
            /// </summary>
            private async void ReturnToAssetPage()
            {
                await VM.Navigation.ReturnPageAsync<IAssetDashboardPage>();
            }
        }
        #endregion Scenarios
    }
}
