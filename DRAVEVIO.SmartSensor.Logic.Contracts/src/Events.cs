/*
 * Defines DialogResult, the outcome popups report, and the delegate types that popups and the
 * decommission dialog use to hand back that outcome together with what the user entered or picked.
 * Validator delegates return a bool verdict on entered values, while the closed handlers receive
 * the final result.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    #region Dialog Result

    /// <summary>
    /// The alias members share numeric values, so DialogResult.Ok == DialogResult.Confirm, and a
    /// switch can't list two aliases of one value as separate cases. ToString on the value 1 may
    /// give any of its alias names, so compare values, not names.
    /// </summary>
    public enum DialogResult
    {
        /// <summary>
        /// The default value, e.g. for an unassigned field of this type.
        /// </summary>
        None = 0,
        Confirm = 1,
        Cancel = 2,
        Close = 3,
        Neutral = 4,
        // Names the callers use for the same buttons.
        Ok = Confirm, OK = Confirm, Positive = Confirm, Yes = Confirm, OkOrRight = Confirm, Success = Confirm,
        Primary = Confirm, Right = Confirm, Second = Confirm, SecondaryButton = Confirm, Action1 = Confirm,
        /// <summary>
        /// Center is the alias of Neutral, the value 4.
        /// </summary>
        Center = Neutral
    }

    #endregion Dialog Result

    #region Popups

    #region Change Operatin Mode

    public delegate void ChangeOperatingModeEventHandler(DialogResult dialogResult, OperatingModeItem operatingModeItem);

    #endregion Change Operatin Mode

    #region Plant Map Popup

    /// <summary>
    /// Reports only the ID of the asset picked on the map, with no DialogResult.
    /// </summary>
    public delegate void PlantMapPopupAssetSelectedEventHandler(int assetID);

    #endregion Plant Map Popup

    #region Change Password Popup

    /// <summary>
    /// Receives the three entered strings and returns whether they are acceptable.
    /// </summary>
    public delegate bool ChangePasswordValidator(string oldPassword, string newPassword, string confirmPassword);

    public delegate void ChangePasswordClosedEventHandler(DialogResult dialogResult, string oldPassword, string newPassword);

    #endregion Change Password Popup

    #region Enter Password Popup

    public delegate void EnterPasswordClosedEventHandler(DialogResult dialogResult, string password);

    #endregion Enter Password Popup

    #region Choose Subscription Popup

    public delegate void ChooseSubscriptionClosedEventHandler(DialogResult dialogResult, bool useOldSubscription);

    #endregion Choose Subscription Popup

    #region Dialog Popup

    public delegate void DialogClosedEventHandler(DialogResult dialogResult);

    #endregion Dialog Popup

    #region Calibrate Running State Popup

    /// <summary>
    /// Checks a proposed threshold as a double; the matching handler below gets the vibration mean
    /// as a string rather than a number.
    /// </summary>
    public delegate bool CalibrateRunningStateValidator(double threshold);

    public delegate void CalibrateRunningStateEventHandler(DialogResult dialogResult, string vibrationMean);

    #endregion Calibrate Running State Popup

    #region Event Dismissal Popup

    public delegate void EventDismissReasonEventHandler(DialogResult dialogResult, EventClosingReason closingReason, string comment);

    #endregion Event Dismissal Popup

    #region Power Saving Popup

    /// <summary>
    /// Besides the bool verdict, reports a message through the out parameter, which every
    /// implementation must assign on each return path.
    /// </summary>
    public delegate bool PowerSavingValidator(PowerSavingConfig config, out string errorMessage);

    public delegate void PowerSavingClosedEventHandler(DialogResult dialogResult, PowerSavingConfig info);

    #endregion Power Saving Popup

    #region Language Selector Popup

    /// <summary>
    /// Unlike the other closed handlers, it carries no DialogResult, only the chosen language item.
    /// </summary>
    public delegate void PreferedLanguaeClosedEventHandler(IMenuItemModel selectedLanguage);

    #endregion Language Selector Popup

    #region Speed Rotation Direction Popup

    public delegate void RotationDirectionEventHandler(DialogResult dialogResult, SpeedRotationDirection rotationDirection);

    #endregion Speed Rotation Direction Popup

    #region Add Event Popup

    public delegate void AddEventLogClosedEventHandler(DialogResult dialogResult, string eventLogDescription, int eventLogSubTypeId);

    #endregion Add Event Popup

    #region NetworkConfiguration Popup

    public delegate void SetNetworkConfigEventHandler(DialogResult dialogResult, NetworkConfiguration networkConfig);

    #endregion NetworkConfiguration Popup

    #region AddLabel Popup

    public delegate void AddLabelClosedEventHandler(DialogResult dialogResult, string label);

    #endregion AddLabel Popup

    #region Select Asset Type (Delete)

    /// <summary>
    /// Hands back a list of configuration profiles together with a SensorFeatureRequest.
    /// </summary>
    public delegate void SelectAssetTypeEventHandler(DialogResult dialogResult, List<ConfigurationProfile> configurationProfiles, SensorFeatureRequest featureRequest);

    #endregion Select Asset Type (Delete)

    #endregion Popups

    #region Decommission Asset

    /// <summary>
    /// Carries every option of the decommission dialog: comment, reason ID and two flags for
    /// resetting the sensor and deleting the asset.
    /// </summary>
    public delegate void DecommissionAssetClosedEventHandler(DialogResult dialogResult, string comment, int reasonId, bool resetSensor, bool deleteAsset);

    #endregion Decommission Asset
}
