/*
 * Adds retry prompts to a Flow: a localized dialog whose answer decides whether the flow retries
 * its current task, moves past it or fails. The second overload only picks the message key and
 * delegates to the first, which builds the dialog.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class FlowExtensions
    {
        /// <summary>
        /// Declared async void, so callers return before the user answers and cannot await the
        /// outcome. The flow is driven later from the dialog callback.
        /// </summary>
        public static async void ShowRetryDialog(this Flow flow, IPopupManager popup, ILocalization localization, string titleKey, string messageKey, string abortMessage = null, bool skipIfCancel = false)
        {
            var title = localization.GetString(titleKey);
            // Optional tasks label the cancel button Skip and mandatory ones Cancel, but the label
            // does not change which branch runs.
            var cancelText = flow.CurrentTask.IsOptional ? localization.GetString("Button_Skip") : localization.GetString("Button_Cancel");
            await popup.ShowMessageAsync(title, localization.GetString(messageKey), cancelText, localization.GetString("Button_Retry"), dialogResult =>
            {
                if (dialogResult == DialogResult.Confirm)
                {
                    flow.Retry();
                }
                else
                {
                    // Cancel either advances to the next task or fails the flow with abortMessage,
                    // falling back to the localized title when none is given.
                    if (skipIfCancel)
                        flow.Next();
                    else
                        flow.Fail(abortMessage ?? title);
                }
            });
        }

        public static void ShowRetryDialog(this Flow flow, IPopupManager popup, ILocalization localization, string titleKey, bool networkError, SensorTypeKey sensorTypeKey, string abortMessage = null, bool skipIfCancel = false)
        {
            // Network errors share one message key. Otherwise the key is suffixed with the
            // sensor's communication type ID, so each communication type needs its own localized
            // entry.
            var messageKey = networkError ? "Dialog_Description_Network_Retry" : $"Dialog_Description_Retry_{sensorTypeKey?.GetCommunicationType()?.ID}";
            flow.ShowRetryDialog(popup, localization, titleKey, messageKey, abortMessage, skipIfCancel);
        }
    }
}
