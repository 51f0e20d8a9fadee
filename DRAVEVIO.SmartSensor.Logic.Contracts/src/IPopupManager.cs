/*
 * Contract for the popups the app shows: plain messages, progress, and feature-specific dialogs
 * for sensors, assets, passwords and settings. Each Show method takes the data to display and
 * usually a callback delegate typed with the outcome and entered values. Some also take a
 * validator delegate. Methods returning IPopup give the caller a handle that HidePopupAsync
 * accepts.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public interface IPopupManager
    {
        /// <summary>
        /// With two strings this overload wins over the message-only one, since a string can't bind
        /// to its bool closePopups. Four strings also land here as cancel and confirm texts,
        /// because the five-text overload needs a neutral text as well.
        /// </summary>
        Task<IDialogPopup> ShowMessageAsync(string title, string message, string cancelText = null, string confirmText = null,
            DialogClosedEventHandler closedCallback = null, bool isRequired = false,
            bool closePopups = true);

        /// <summary>
        /// Requires all five texts, which keeps calls with fewer strings on the first overload.
        /// </summary>
        Task<IDialogPopup> ShowMessageAsync(string title, string message, string cancelText, string neutralText, string confirmText,
            DialogClosedEventHandler closedCallback = null, bool isRequired = false,
            bool closePopups = true);

        /// <summary>
        /// The only overload taking a single string, so ShowMessageAsync("text") shows a message
        /// with no title. closePopups comes before isRequired here, unlike in the other overloads,
        /// so positional bools swap meaning.
        /// </summary>
        Task<IDialogPopup> ShowMessageAsync(string message, bool closePopups = true, bool isRequired = false, DialogClosedEventHandler closedCallback = null);

        /// <summary>
        /// autoHideTime is nullable; passing null leaves the hide delay to the implementation.
        /// </summary>
        Task<IDialogPopup> ShowMessageAndAutoHideAsync(string title, string message, DialogClosedEventHandler closedCallback = null, TimeSpan? autoHideTime = null);

        Task<IPopup> ShowSuccessMessageAndAutoHideAsync(string message, SuccessClosedEventHandler closedCallback = null, TimeSpan? autoHideTime = null);

        Task ShowDecommissionAssetPopupAsync(string assetName, bool isResetVisible, IEnumerable<IMenuItemModel> reasons, DecommissionAssetClosedEventHandler closedCallback = null);

        Task<IPopup> ShowHandHeldMoreInfoPopupAsync(string title = null, string stateDscr = null, string note = null, string continueDscr = null, DialogClosedEventHandler closedCallback = null);

        Task<ISyncPopup> ShowSyncPopupAsync(IEnumerable<ISyncPopupItemModel> syncPopupItems, DialogClosedEventHandler closedCallback = null);

        /// <summary>
        /// The validator is handed in with the config, and the closed callback receives a
        /// PowerSavingConfig.
        /// </summary>
        Task<IPopup> ShowPowerSavingConfigPopupAsync(PowerSavingConfig info, PowerSavingValidator validator, PowerSavingClosedEventHandler closedCallback = null);

        Task<IPopup> ShowPowerSavingWeekDetailsAsync(PowerSavingWeekConfig weeklySchedule, bool isSuccessfulOperationPopup = false, EventHandler editPowerSavingCallback = null);

        Task ShowChangeOperatingModePopupAsync(IEnumerable<OperatingModeItem> modes, OperatingModeItem currentMode, ChangeOperatingModeEventHandler closedCallback = null);

        /// <summary>
        /// Unlike most methods here, the callback parameter is required.
        /// </summary>
        Task ShowUserAgreementAsync(byte[] pdfData, DialogClosedEventHandler acceptUserAgreementCallback);

        Task ShowAddLabelPopupAsync(AddLabelClosedEventHandler closedCallBack = null);

        Task<IRawDataPopup> ShowRetrieveRawDataPopupAsync(DialogClosedEventHandler closedCallback=null);

        Task ShowChinaLawPopupAsync(DialogClosedEventHandler closedCallback = null);

        Task ShowAssetCardIconInfoPopupAsync(AssetExtendedResponse selectedAsset);

        Task ShowLanguageSelectorPopupAsync(List<IMenuItemModel> languages, IMenuItemModel selectedLanguage, PreferedLanguaeClosedEventHandler closedCallback = null);

        Task ShowSpeedRotationDirectionPopupAsync(RotationDirectionEventHandler closedCallback = null);

        Task ShowAddEventPopupAsync(IEnumerable<EventLogSubTypeResponse> subtypes, AddEventLogClosedEventHandler closedCallback = null);

        Task ShowSetMeasurementIntervalPopupAsync(SensorConfigData sensorConfig, DialogClosedEventHandler closedCallback = null);

        Task ShowSetAccelerometerRangePopupAsync(SensorConfigData sensorConfig, DialogClosedEventHandler closedCallback = null);

        Task ShowSensorCalibratedDataPopupAsync(SensorCalibratedData calibratedData, float minCurrent, DialogClosedEventHandler closedCallback = null);

        Task ShowChangePasswordPopupAsync(ChangePasswordValidator validator, PasswordInformation passwordInformation, ChangePasswordClosedEventHandler closedCallBack = null);

        Task ShowEnterPasswordPopupAsync(PasswordInformation passwordInformation, EnterPasswordClosedEventHandler closedCallBack = null);

        Task ShowPlantMapPopupAsync(PlantWithHealthResponse plant, IEnumerable<AssetWithHealthResponse> plantAssets, PlantMapPopupAssetSelectedEventHandler assetSelectedCallback);

        Task ShowChooseSubscriptionAsync(SensorSubscriptionDetailsResponse originalSubscription, SensorSubscriptionDetailsResponse newSubcription, ChooseSubscriptionClosedEventHandler closedCallback = null);

        /// <summary>
        /// Both delegates are required here, and threshold may be null.
        /// </summary>
        Task ShowRunningStatePopupAsync(string title, string description, double? threshold, string unitSymbol, CalibrateRunningStateValidator validator, CalibrateRunningStateEventHandler closedCallback);

        Task ShowEventClosingReasonPopupAsync(List<IMenuItemModel> closingReasons, EventDismissReasonEventHandler closedCallback = null);

        Task<IPopup> ShowWirelessHartPopupAsync(WirelessHartSettings whSettings, DialogClosedEventHandler closedCallback = null);

        Task<IPopup> ShowBroadcastNotificationPopupAsync(byte[] pdfData, DialogClosedEventHandler closedCallback = null);

        Task<IPopup> ShowSetNetworkConfigPopupAsync(SetNetworkConfigEventHandler closedCallback = null);

        Task ShowConfigureTriAxisRawDataPopupAsync(SensorConfigData sensorConfig, DialogClosedEventHandler closedCallback = null);

        /// <summary>
        /// The callback is required and returns the chosen profiles and a feature request through
        /// SelectAssetTypeEventHandler.
        /// </summary>
        Task<IPopup> ShowCommissioningPopupAsync(ISensorInformation sensorInformation, IEnumerable<ConfigurationProfile> configurationProfiles, SelectAssetTypeEventHandler closedCallback);

        Task ShowCommissioningChannelDetailsPopupAsync(ProfileConnectionInfo channelDetails, DialogClosedEventHandler closedCallback = null);

        /// <summary>
        /// Pairs with HideProgressAsync; IsProgressShown reports the current state synchronously.
        /// </summary>
        Task ShowProgressAsync(string description = null, bool closePopups = true);

        Task HideProgressAsync();

        bool IsProgressShown();

        /// <summary>
        /// Accepts the handles returned by the Show methods typed IPopup.
        /// </summary>
        Task HidePopupAsync(IPopup popup);

        Task HideAllPopupsAsync();

        Task ShowRetryDialogAsync(string titleKey = null, string messageKey = null, DialogClosedEventHandler closedCallback = null);
    }
}
