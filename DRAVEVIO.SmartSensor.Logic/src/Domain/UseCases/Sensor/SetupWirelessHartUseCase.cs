/*
 * Runs the WirelessHART setup for an asset as a three-step Flow: read the current settings, let
 * the user edit them in a popup, then write them back. Each step is started by the flow, and the
 * step hands control on by calling _flow.Next or _flow.Fail from a sub use case callback or from
 * the popup close handler. _whSensorFeatures is the shared state: it is filled by the read, edited
 * after the popup is confirmed, and sent by the write. OnSuccess and OnFail both stop the sub use
 * cases and close the settings popup. Only success is reported to the optional caller callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    public class SetupWirelessHartUseCase : IUseCase<SetupWirelessHartUseCase.Parameter, SetupWirelessHartUseCase.ICallback>, IUseCaseBase, ReadWirelessHartSettingsUseCase.ICallback, WriteWirelessHartSettingsUseCase.ICallback
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly ReadWirelessHartSettingsUseCase _readWirelessHartSettingsUseCase;
        private readonly WriteWirelessHartSettingsUseCase _writeWirelessHartSettingsUseCase;
        private Parameter _parameters;
        private ICallback _callback;
        /// <summary>
        /// Created anew on each ExecuteAsync. Every step and callback advances or ends this
        /// instance.
        /// </summary>
        private Flow _flow;
        private WirelessHartSensorFeatures _whSensorFeatures;
        private IPopup _whPopup;

        public SetupWirelessHartUseCase(IPopupManager popup, ILocalization localization, ReadWirelessHartSettingsUseCase readWirelessHartSettingsUseCase, WriteWirelessHartSettingsUseCase writeWirelessHartSettingsUseCase)
        {
            _popup = popup;
            _localization = localization;
            _readWirelessHartSettingsUseCase = readWirelessHartSettingsUseCase;
            _writeWirelessHartSettingsUseCase = writeWirelessHartSettingsUseCase;
        }

        /// <summary>
        /// Returns an already completed task: the work carries on asynchronously through the flow
        /// and its callbacks after this returns.
        /// </summary>
        public Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;
            // The write step is skipped when IsWriteWirelessHartRequired is false at the time the
            // flow reaches it. The flow then finishes straight after the popup step.
            _flow = Flow.CreateFlow(new FlowTask[]
            {
                FlowTask.New(ReadWirelessHartSettings),
                FlowTask.New(ShowWirelessHartPopup),
                FlowTask.New(WriteWirelessHartSettings).ExecuteIf(IsWriteWirelessHartRequired)
            });
            _flow.Start(OnSuccess, OnFail);
            return Task.FromResult(true);
        }

        public void Stop()
        {
            _readWirelessHartSettingsUseCase.Stop();
            _writeWirelessHartSettingsUseCase.Stop();
        }

        private async void ReadWirelessHartSettings()
        {
            await _popup.ShowProgressAsync(null, true);
            // Cleared first so values from an earlier run are not reused if this read fails.
            _whSensorFeatures = null;
            await _readWirelessHartSettingsUseCase.ExecuteAsync(new ReadWirelessHartSettingsUseCase.Parameter
            {
                Asset = _parameters.Asset
            }, this);
            await _popup.HideProgressAsync();
        }

        void ReadWirelessHartSettingsUseCase.ICallback.OnReadWHSettingsFail()
        {
            // A failed read ends the flow through OnFail, so the popup is never shown.
            _flow.Fail(null);
        }

        void ReadWirelessHartSettingsUseCase.ICallback.OnReadWHSettingsSuccess(WirelessHartSensorFeatures whSensorFeatures)
        {
            _whSensorFeatures = whSensorFeatures;
            _flow.Next();
        }

        private async void ShowWirelessHartPopup()
        {
            // The write step's condition reads this flag, so the write runs only if something sets
            // it again after this point.
            _whSensorFeatures.IsModifiedFlag = false;
            var whSettings = new WirelessHartSettings(_whSensorFeatures);
            // The popup handle is kept so OnSuccess and OnFail can close it later.
            _whPopup = await _popup.ShowWirelessHartPopupAsync(whSettings, dialogResult => OnWirelessHartPopupClosed(dialogResult, whSettings));
        }

        private async void OnWirelessHartPopupClosed(DialogResult dialogResult, WirelessHartSettings whSettings)
        {
            if (dialogResult == DialogResult.Confirm)
            {
                // On invalid input the error is shown and the flow neither advances nor fails, so
                // it stays on the popup step.
                if (IsWirelessHartSettingsValid(whSettings, out var errorMessage))
                {
                    UpdateSensorFeatures(whSettings);
                    _flow.Next();
                }
                else if (errorMessage != null)
                {
                    await _popup.ShowMessageAsync(errorMessage, true, false, null);
                }
            }
            else
            {
                // Any non-confirm result cancels the whole setup through OnFail, without a
                // message.
                _flow.Fail(null);
            }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, so only one error message is shown at
        /// a time.
        /// </summary>
        private bool IsWirelessHartSettingsValid(WirelessHartSettings whSettings, out string errorMessage)
        {
            // The network must parse as an unsigned 16-bit value, 0 to 65535. For example "70000"
            // fails, and the error text is formatted with those bounds.
            if (!ParseUtils.TryParseUShort(whSettings.Network, out _))
            {
                var networkError = _localization.GetString("WirelessHart_NetworkError");
                errorMessage = string.Format(networkError, ushort.MinValue, ushort.MaxValue);
                return false;
            }

            // An empty join key is accepted and leaves the stored key as it is; otherwise it must
            // be exactly 32 characters, so a 31-character key is rejected.
            if (!string.IsNullOrEmpty(whSettings.JoinKey) && whSettings.JoinKey.Length != 32)
            {
                errorMessage = string.Format(_localization.GetString("WirelessHart_JoinKeyError"), 32);
                return false;
            }

            if (string.IsNullOrEmpty(whSettings.TagName))
            {
                errorMessage = _localization.GetString("WirelessHart_TagNameError");
                return false;
            }

            errorMessage = null;
            return true;
        }

        private void UpdateSensorFeatures(WirelessHartSettings whSettings)
        {
            // Already validated as a ushort, so the parse succeeds. For example "1229" is stored
            // as 1229.0.
            _whSensorFeatures.WHNetworkID = ParseUtils.ParseDouble(whSettings.Network);
            // Applies the same rule as the validation: an empty join key keeps the value read from
            // the sensor.
            if (!string.IsNullOrEmpty(whSettings.JoinKey))
                _whSensorFeatures.WHNetworkJoinKey = whSettings.JoinKey;
            _whSensorFeatures.WHNetworkTagName = whSettings.TagName;
        }

        private async void WriteWirelessHartSettings()
        {
            await _popup.ShowProgressAsync(null, true);
            // ShowPopups is false because this use case shows its own progress and result
            // messages.
            await _writeWirelessHartSettingsUseCase.ExecuteAsync(new WriteWirelessHartSettingsUseCase.Parameter
            {
                Asset = _parameters.Asset,
                WHSensorFeatures = _whSensorFeatures,
                ShowPopups = false
            }, this);
            await _popup.HideProgressAsync();
        }

        private bool IsWriteWirelessHartRequired()
        {
            return _whSensorFeatures.IsModifiedFlag;
        }

        void WriteWirelessHartSettingsUseCase.ICallback.OnWriteWHSettingsFail(bool isNetworkError)
        {
            var sensorTypeKey = _parameters.Asset.SensorTypeKey;
            // Offers the user a retry of the flow instead of failing outright. The network-error
            // flag and sensor type key are passed to the retry dialog.
            _flow.ShowRetryDialog(_popup, _localization, "Dialog_Title_Retry_SetupWirelessHart", isNetworkError, sensorTypeKey, null, false);
        }

        void WriteWirelessHartSettingsUseCase.ICallback.OnWriteWHSettingsSuccess()
        {
            _flow.Next();
        }

        /// <summary>
        /// Reached after the write succeeds, or right after the popup step when the write was
        /// skipped. The caller is notified only here, after the success message.
        /// </summary>
        private async void OnSuccess()
        {
            Stop();
            await _popup.HidePopupAsync(_whPopup);
            await _popup.ShowSuccessMessageAndAutoHideAsync(_localization.GetString("SetupWirelessHart_Success"), null, null);
            _callback?.OnSetupWirelessHartSuccess();
        }

        /// <summary>
        /// The argument is not used; every failure path passes null. Failure only cleans up, and
        /// the caller is not notified.
        /// </summary>
        private async void OnFail(object obj)
        {
            Stop();
            await _popup.HidePopupAsync(_whPopup);
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        public interface ICallback
        {
            void OnSetupWirelessHartSuccess();
        }
    }
}
