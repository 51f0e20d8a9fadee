/*
 * Changes a sensor's passkey through a Flow that runs a fixed sequence: check the network, ask the
 * user for the old and new passkeys, check the old one by authenticating against the sensor, post
 * the new one to the server, then write it to the sensor. Each step calls _flow.Next or
 * _flow.Fail, often from a callback of a nested use case that this class implements itself, so the
 * flow only moves on when that use case reports back. If the sensor write fails after the server
 * already holds the new passkey, a last step posts the old passkey back. The run state is reset on
 * every ExecuteAsync, and the failure dialog can call ExecuteAsync again to retry.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
    /// <summary>
    /// Implements the nested use cases' callback interfaces so it can pass itself as their
    /// callback, and each of those callbacks either advances or fails _flow.
    /// </summary>
    public class ChangePasswordUseCase : IUseCase<ChangePasswordUseCase.Parameter, ChangePasswordUseCase.ICallback>,
        WritePasswordUseCase.ICallback, PostPasswordUseCase.ICallback, AuthenticationUseCase.ICallback
    {
        public interface ICallback
        {
            void OnChangePasswordSuccess();
            void OnChangePasswordFail(string message);
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        private readonly IConnectivityManager _connectivity;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AuthenticationUseCase _authenticationUseCase;
        private readonly WritePasswordUseCase _writePasswordUseCase;
        private readonly PostPasswordUseCase _postPasswordUseCase;

        private Parameter _parameters;
        private ICallback _callback;

        private Flow _flow;
        private PasswordInformation _passwordInfo;

        private string _oldPassword;
        private string _newPassword;
        /// <summary>
        /// Cleared only when the network check fails. In that case the failure dialog ends with
        /// OnChangePasswordFail instead of offering a re-run. Any other failure can be retried by
        /// confirming.
        /// </summary>
        private bool _canRetry;

        /// <summary>
        /// True only after the sensor write reports failure. It is the only condition that enables
        /// the restore step.
        /// </summary>
        private bool _writePasskeyFail;

        public ChangePasswordUseCase(IConnectivityManager connectivity, IPopupManager popup, ILocalization localization,
                                     AuthenticationUseCase authenticationUseCase, WritePasswordUseCase writePasswordUseCase,
                                     PostPasswordUseCase postPasswordUseCase)
        {
            _connectivity = connectivity;
            _popup = popup;
            _localization = localization;
            _authenticationUseCase = authenticationUseCase;
            _writePasswordUseCase = writePasswordUseCase;
            _postPasswordUseCase = postPasswordUseCase;
        }

        public Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;
            // Reset on every run, including retries started from OnFail, so a failed write from an
            // earlier run cannot trigger a restore in this one.
            _canRetry = true;
            _writePasskeyFail = false;

            // Password rules such as the length limits and the default passkey come from the
            // sensor utilities registered for this sensor type key. They feed both the popup and
            // ValidateUserInputs.
            var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(_parameters.Asset.SensorTypeKey);
            _passwordInfo = sensorUtils.GetPasswordInformation();

            // The steps run in order. The restore step is skipped unless the write failed, and
            // RunEvenIfFlowFails lets it still run after WritePasskey has failed the flow.
            _flow = Flow.CreateFlow
            (
                FlowTask.New(CheckNetworkConnection),
                FlowTask.New(AskUserForPasskey),
                FlowTask.New(CheckIfOldPasskeyIsCorrect),
                FlowTask.New(UploadPasskey),
                FlowTask.New(WritePasskey),
                FlowTask.New(RestorePasskey).ExecuteIf(ShouldRestorePasskey).RunEvenIfFlowFails()
            );
            _flow.Start(OnSuccess, OnFail);

            // Returns at once. Completion is reported through OnSuccess or OnFail and the
            // callback, not through this task.
            return Task.FromResult(true);
        }

        public void Stop()
        { }

        private void CheckNetworkConnection()
        {
            if (_connectivity.IsNetworkAvailable())
            {
                _flow.Next();
                return;
            }

            // Clearing _canRetry makes the failure dialog report the failure rather than start the
            // sequence again.
            _canRetry = false;
            _flow.Fail(_localization.GetString("Error_NetworkNotAvailable"));
        }

        private async void AskUserForPasskey()
        {
            await _popup.ShowProgressAsync();
            // The first lambda validates the input inside the popup, and the second one receives
            // the dialog result. Only Confirm stores the passkeys and advances the flow.
            await _popup.ShowChangePasswordPopupAsync(
                (oldPass, newPass, confirmPass) => { return ValidateUserInputs(oldPass, newPass, confirmPass); },
                _passwordInfo,
                (dialogResult, oldPassword, newPassword) =>
                {
                    if (dialogResult == DialogResult.Confirm)
                    {
                        _oldPassword = oldPassword;
                        _newPassword = newPassword;
                        _flow.Next();
                    }
                }
            );
        }

        private async void CheckIfOldPasskeyIsCorrect()
        {
            await _popup.ShowProgressAsync();
            // Authenticates with the old passkey only as a check, with no popups and no re-prompt.
            // The connection is left open (AutoConnectionClose false) for the later sensor write.
            await _authenticationUseCase.ExecuteAsync
            (
                new AuthenticationUseCase.Parameter
                {
                    Asset = _parameters.Asset,
                    Passkey = _oldPassword,
                    ShowEnterPasskeyIfFails = false,
                    AutoConnectionClose = false,
                    ShowPopups = false
                },
                this
            );
        }

        void AuthenticationUseCase.ICallback.OnAuthenticationSuccess()
        {
            _flow.Next();
        }

        void AuthenticationUseCase.ICallback.OnAuthenticationFail(bool wrongPasskey, string message)
        {
            // A wrong passkey gets a specific localized message. Any other failure passes the
            // nested use case's own message through.
            var error = wrongPasskey ? _localization.GetString("Error_ChangePasswordAuthFail") : message;
            _flow.Fail(error);
        }

        void AuthenticationUseCase.ICallback.OnAidGenerated(string aid)
        {
        }

        private async void UploadPasskey()
        {
            await _popup.ShowProgressAsync();
            // The new passkey reaches the server before the sensor is written. If the write then
            // fails, RestorePasskey posts the old passkey back.
            await _postPasswordUseCase.ExecuteAsync(
                new PostPasswordUseCase.Parameter { Asset = _parameters.Asset, Passkey = _newPassword },
                this
            );
        }

        void PostPasswordUseCase.ICallback.OnPostPasswordSuccess()
        {
            _flow.Next();
        }

        void PostPasswordUseCase.ICallback.OnPostPasswordFail(string error)
        {
            _flow.Fail(error);
        }

        private async void WritePasskey()
        {
            await _popup.ShowProgressAsync();
            // AutoConnectionClose is true here because this is the last sensor operation in the
            // sequence.
            await _writePasswordUseCase.ExecuteAsync(
                new WritePasswordUseCase.Parameter
                {
                    Asset = _parameters.Asset,
                    OldPassword = _oldPassword,
                    NewPassword = _newPassword,
                    AutoConnectionClose = true
                },
                this
            );
        }

        void WritePasswordUseCase.ICallback.OnWritePasswordSuccess()
        {
            _writePasskeyFail = false;
            _flow.Next();
        }

        void WritePasswordUseCase.ICallback.OnWritePasswordFail(string message)
        {
            // Set before failing the flow so that ShouldRestorePasskey sees it when the flow
            // reaches the restore step.
            _writePasskeyFail = true;
            _flow.Fail(message);
        }

        private async void RestorePasskey()
        {
            await _popup.ShowProgressAsync();
            // Posted with no callback and with RetryOnSyncIfFails set, which makes
            // PostPasswordUseCase use its restore API. The flow advances whatever the outcome.
            await _postPasswordUseCase.ExecuteAsync(
                new PostPasswordUseCase.Parameter { Asset = _parameters.Asset, Passkey = _oldPassword, RetryOnSyncIfFails = true }
            );
            _flow.Next();
        }

        private bool ShouldRestorePasskey()
        {
            return _writePasskeyFail;
        }

        private async void OnSuccess()
        {
            await _popup.HideProgressAsync();
            await _popup.ShowSuccessMessageAndAutoHideAsync(_localization.GetString("Text_ChangePasswordSuccess"));
            _callback?.OnChangePasswordSuccess();
        }

        private async void OnFail(object errorMessage)
        {
            // The argument is whatever was passed to _flow.Fail. A null or empty value falls back
            // to the generic failure text.
            var error = errorMessage as string;
            await _popup.HideProgressAsync();
            await _popup.ShowMessageAsync(
                message: string.IsNullOrEmpty(error) ? _localization.GetString("Text_ChangePasswordFail") : error,
                closedCallback: async result =>
                {
                    // Confirm re-runs the whole sequence with the same parameters and callback,
                    // unless _canRetry is false. Any other result gives the caller the failure
                    // with the original message.
                    if (result == DialogResult.Confirm && _canRetry) await ExecuteAsync(_parameters, _callback);
                    else _callback?.OnChangePasswordFail(error);
                }
            );
        }

        /// <summary>
        /// Runs the checks in a fixed order and shows only the first problem found: old passkey
        /// length, new/confirm mismatch, new passkey length, then new equal to old.
        /// </summary>
        private bool ValidateUserInputs(string oldPassword, string newPassword, string confirmPassword)
        {
            var minLength = _passwordInfo.MinPasswordLength;
            var maxLength = _passwordInfo.MaxPasswordLength;
            if (oldPassword?.Length < minLength)
            {
                // Equal limits mean the passkey has a fixed length, so a different message is
                // chosen. For example, min 8 and max 8 picks Error_OldPassKeyLength, while min 6
                // and max 12 picks Error_OldPassKeyMinLength. Both are formatted with the minimum.
                var errorKey = minLength == maxLength ? "Error_OldPassKeyLength" : "Error_OldPassKeyMinLength";
                _popup.ShowMessageAsync(string.Format(_localization.GetString(errorKey), minLength));
                return false;
            }
            if (confirmPassword != newPassword)
            {
                _popup.ShowMessageAsync(_localization.GetString("Error_PasskeyMismatch"));
                return false;
            }

            // A null new or confirm passkey counts as length 0. Two null values pass the mismatch
            // check above but fail here.
            if ((newPassword?.Length ?? 0) < minLength || (confirmPassword?.Length ?? 0) < minLength)
            {
                var errorKey = minLength == maxLength ? "Error_NewPassKeyLength" : "Error_NewPassKeyMinLength";
                _popup.ShowMessageAsync(string.Format(_localization.GetString(errorKey), minLength));
                return false;
            }
            if (newPassword == oldPassword)
            {
                _popup.ShowMessageAsync(_localization.GetString("Error_SamePasskey"));
                return false;
            }

            return true;
        }
    }
}
