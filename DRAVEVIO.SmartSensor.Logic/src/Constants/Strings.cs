/*
 * Collects localization keys as constants so callers pass a checked name instead of a typed
 * literal. Each value equals its constant's name, so the key looked up is the field name itself. A
 * sealed subclass exposes the same set under a second name without copying any key.
 */
namespace DRAVEVIO.SmartSensor.Logic.Constants
{
    /// <summary>
    /// Localization keys, each the name of its string.
    /// </summary>
    public class Strings
    {
        /// <summary>
        /// Keys are kept in alphabetical order. A new key's value must match its name exactly,
        /// because the value, not the field, is what reaches the localization lookup.
        /// </summary>
        public const string Activation_EmptySensorIDPopUp = "Activation_EmptySensorIDPopUp";
        public const string Activation_Nfc_NotEnabled_desc = "Activation_Nfc_NotEnabled_desc";
        public const string Activation_Nfc_NotEnabled_title = "Activation_Nfc_NotEnabled_title";
        public const string Button_Cancel = "Button_Cancel";
        public const string Button_No = "Button_No";
        public const string Button_Not_Now = "Button_Not_Now";
        public const string Button_OK = "Button_OK";
        public const string Button_Retry = "Button_Retry";
        public const string Button_Yes = "Button_Yes";
        public const string Dialog_Description_Optional_Parameters = "Dialog_Description_Optional_Parameters";
        public const string Dialog_Title_Optional_Parameters = "Dialog_Title_Optional_Parameters";
        public const string Error_NoActivationSupported = "Error_NoActivationSupported";
        public const string Text_CommissionConfirmationPopupDescription = "Text_CommissionConfirmationPopupDescription";
        public const string Text_ConfigureOilChangeSuccess = "Text_ConfigureOilChangeSuccess";
        /// <summary>
        /// SdkJobBase looks up this same key as a literal when a connection fails, so renaming its
        /// value changes that message too.
        /// </summary>
        public const string Text_ConnectionFailed = "Text_ConnectionFailed";
        public const string Text_EditAdditionalInfoSuccess = "Text_EditAdditionalInfoSuccess";
        public const string Text_EditNameplateInfoSuccess = "Text_EditNameplateInfoSuccess";
        public const string Text_EditRegreasingSuccess = "Text_EditRegreasingSuccess";
        public const string Text_Error = "Text_Error";
        public const string Text_Induction = "Text_Induction";
        public const string Text_Proceed = "Text_Proceed";
        public const string Text_QRCodeScanError = "Text_QRCodeScanError";
        public const string Text_ReplaceCartridge = "Text_ReplaceCartridge";
        public const string Text_ReplaceCartridgeSuccess = "Text_ReplaceCartridgeSuccess";
        public const string Text_Synchronous = "Text_Synchronous";
        public const string Text_SynchronousMotorSettings = "Text_SynchronousMotorSettings";
        public const string Text_SynchronousMotorWarning = "Text_SynchronousMotorWarning";
        public const string Text_Warning = "Text_Warning";
        public const string Title_ActivateSensor = "Title_ActivateSensor";
        public const string Title_Additional_Information = "Title_Additional_Information";
        public const string Title_CheckConfiguration = "Title_CheckConfiguration";
        public const string Title_CommissionSensor = "Title_CommissionSensor";
        public const string Title_ConfigureOilChange = "Title_ConfigureOilChange";
        public const string Title_Nameplate = "Title_Nameplate";
        public const string Title_QRCodeScanError = "Title_QRCodeScanError";
        public const string Title_QRError = "Title_QRError";
        public const string Title_Regreasing = "Title_Regreasing";
        public const string Title_ScanCartridgeQRCode = "Title_ScanCartridgeQRCode";
        public const string Title_ScanPassportQRCode = "Title_ScanPassportQRCode";
        public const string Title_ScanQRCode = "Title_ScanQRCode";
        public const string Title_Summary = "Title_Summary";
        public const string Title_SynchronousMotorSettings = "Title_SynchronousMotorSettings";

        /// <summary>
        /// A protected constructor stops the class from being created directly but still allows
        /// derivation, which StringResources needs. The subclass inherits every constant, so both
        /// names reach the same keys.
        /// </summary>
        protected Strings()
        {
        }
    }

    /// <summary>
    /// The same keys under the name the nameplate page uses.
    /// </summary>
    public sealed class StringResources : Strings
    {
    }
}
