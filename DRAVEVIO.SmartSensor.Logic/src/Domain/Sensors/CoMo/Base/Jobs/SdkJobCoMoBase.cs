/*
 * Gives CoMo sensor jobs a shared layer over the SDK. Each protected helper sends one CoMo command
 * through the inherited ExecuteCommandAsync, passes this job as the listener, adds a payload such
 * as a password, profile, flag or request where the command needs one, and returns the awaited
 * typed result. The class also implements the CoMo listener interfaces with overridable handlers.
 * OnError turns a failed command into a localized message and an unsuccessful end of the job. Each
 * derived job here opens the device with BeginAsync, authenticates, runs its commands and calls
 * EndAsync only after they succeed.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.CustomFlowEvents;
using ErrorType = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models.CoMoErrorType;
using ErrorCode = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models.CoMoErrorCode;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    /// <summary>
    /// Implements the full set of CoMo listener interfaces, so one instance can be handed to any
    /// command as its listener; TParameter supplies the SensorInfo used for authentication.
    /// </summary>
    public abstract class SdkJobCoMoBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>, ICoMoListener,
        IAuthenticateListener, IAuthenticateResetListener,
        IReadBatteryListener, IReadFirmwareListener,
        IChangeSensorProfileListener, IWriteTimeListener,
        IChangeOperatingModeListener, IReadSelfTestListener, ITriggeredAdvancedSelfTestListener, IReadRawDataListener,
        IConfigureDfuDataEraseListener, IFactoryResetListener, IReadBatteryMatrixListener,
        IWriteBatteryMatrixConfigurationListener, IReadCalibrationOffsetListener, IWriteCalibrationOffsetListener,
        IWriteCalibrationDataListener, IFlowEventListener, IReadBatteryModeListener, IUpdateCalibrationListener,
        IReadCalibrationDataListener, IReadSensorLogListener
        where TParameter : SdkJobParameterBase where TCallback : ISdkJobCallback
    {
        public SdkJobCoMoBase([NotNull] ILocalization localization, [NotNull] IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected async Task<bool> AuthenticateAsync(string passkey = null)
        {
            // Chooses the password by precedence: a non-empty passkey argument, else a non-empty
            // stored AuthenticationPassKey, else AuthenticationID. For example, with passkey null
            // and a stored pass key of "", the AuthenticationID is sent, because empty strings
            // count as absent.
            var password = !string.IsNullOrEmpty(passkey)
                ? passkey
                : !string.IsNullOrEmpty(Parameter.SensorInfo.AuthenticationPassKey)
                    ? Parameter.SensorInfo.AuthenticationPassKey
                    : Parameter.SensorInfo.AuthenticationID;

            // The chosen password goes as customData, and the command is tagged with
            // AuthenticatingEvent.
            return await ExecuteCommandAsync(CoMoCommands.Instance.Authenticate, AuthenticatingEvent, listener: this, customData: password);
        }

        protected async Task<bool> AuthenticateResetAsync(string newPassword)
        {
            // Uses the same AuthenticatingEvent as AuthenticateAsync; WritePasswordCoMoJob
            // authenticates with the old password before calling this.
            return await ExecuteCommandAsync(CoMoCommands.Instance.AuthenticateReset, AuthenticatingEvent, listener: this, customData: newPassword);
        }

        protected async Task<string> ReadFirmwareAsync()
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.ReadFirmware, ReadingFirmwareEvent, listener: this);
        }

        protected async Task<bool> ChangeSensorProfileAsync(CoMoSensorProfile profile)
        {
            // Passes no flow event, as do SelfTestAsync, ConfigureDfuDataEraseAsync,
            // FactoryResetAsync, UpdateCalibrationDataAsync and ReadBatteryModeAsync.
            return await ExecuteCommandAsync(CoMoCommands.Instance.ChangeSensorProfile, listener: this, customData: profile);
        }

        protected async Task<bool> WriteTimeAsync()
        {
            // Sends the current UTC time as epoch milliseconds, read at the moment of the call.
            return await ExecuteCommandAsync(CoMoCommands.Instance.WriteTime, WriteTimeEvent, listener: this, customData: DateUtils.GetUtcEpochMillisNow());
        }

        protected async Task<bool> ChangeOperatingModeAsync(CoMoOperatingMode operatingMode)
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.ChangeOperatingMode, ChangeOperatingModeEvent, listener: this,
                customData: operatingMode);
        }

        protected async Task<CoMoSelfTest> SelfTestAsync(CoMoSelfTestRequest request)
        {
            // SelfTestCoMoJob builds its feature only when this result is non-null.
            return await ExecuteCommandAsync(CoMoCommands.Instance.ReadSelfTest, listener: this, customData: request);
        }

        protected async Task<bool> ActivateBootloaderModeAsync()
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.BootloaderMode, ActivateBootloaderMode, listener: this);
        }

        protected async Task<bool> ConfigureDfuDataEraseAsync(CoMoDfuDataEraseFlag flag)
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.ConfigureDfuDataErase, listener: this, customData: flag);
        }

        protected async Task<bool> FactoryResetAsync(CoMoFactoryResetFlag flag)
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.FactoryReset, listener: this, customData: flag);
        }

        protected async Task<bool> UpdateCalibrationDataAsync(CoMoCalibrationUpdateRequest request)
        {
            return await ExecuteCommandAsync(CoMoCommands.Instance.UpdateCalibrationData, listener: this, customData: request);
        }

        protected async Task<CoMoBatteryMode?> ReadBatteryModeAsync()
        {
            // The result type is nullable, so callers must handle a null mode.
            return await ExecuteCommandAsync(CoMoCommands.Instance.ReadBatteryMode, listener: this);
        }

        // ReSharper disable once MemberCanBeProtected.Global
        public virtual void OnAuthenticateSuccess()
        {
            // The null-conditional checks let this run even when no parameter or sensor info is
            // set. An empty pass key still passes the != null test and is reported through
            // OnAidGenerated.
            if (Parameter?.SensorInfo?.AuthenticationPassKey != null)
            {
                Callback?.OnAidGenerated(Parameter.SensorInfo.AuthenticationPassKey);
            }
        }

        /// <summary>
        /// These handlers are empty defaults, so a derived job overrides only the listener
        /// callbacks it needs; the jobs here rely on the awaited command results instead.
        /// </summary>
        public virtual void OnAuthenticateResetSuccess()
        {
        }

        public virtual void OnBatteryRead(float batteryVoltage)
        {
        }

        public virtual void OnFirmwareRead(string firmwareVersion)
        {
        }

        public virtual void OnSensorProfileChanged()
        {
        }

        public virtual void OnTimeWriteSuccess()
        {
        }

        public virtual void OnOperatingModeChanged()
        {
        }

        public virtual void OnSelfTestComplete(CoMoSelfTest result)
        {
        }

        public virtual void OnSelfTestRequested()
        {
        }

        public virtual void OnRawDataStart()
        {
        }

        public virtual void OnRawDataProgress(int current, int total)
        {
        }

        public virtual void OnRawDataEnd(CoMoRawData result)
        {
        }

        public virtual void OnDataEraseConfiguredForDfu()
        {
        }

        public virtual void OnFactoryReset()
        {
        }

        public virtual void OnBatteryRead(CoMoBatteryMonitoringMatrix batteryMonitoringMatrix)
        {
        }

        public virtual void OnBatteryConfigurationWriteSuccess()
        {
        }

        public virtual void OnCalibrationOffsetRead(CoMoCalibrationOffset data)
        {
        }

        public virtual void OnCalibrationOffsetWritten()
        {
        }

        public virtual void OnCalibrationDataWritten()
        {
        }

        public virtual void OnBatteryModeRead(CoMoBatteryMode mode)
        {
        }

        public virtual void OnSensorCalibrationUpdated()
        {
        }

        public virtual void OnResult(CoMoCalibrationData result)
        {
        }

        public virtual void OnReadSensorLogsComplete(List<CoMoFirmwareLogEntry> firmwareLogs)
        {
        }

        public virtual async void OnError(CoMoError error)
        {
            string message;

            // Picks a localized message for each error type; only an authentication failure
            // returns early without showing anything.
            switch (error.Type)
            {
                case ErrorType.ConnectivityCoMoSdkError:
                    {
                        // For SDK errors, busy and degraded-mode codes get their own texts; any
                        // other code falls through to a generic hardware error that embeds the
                        // code.
                        if (error.CommandErrorCode == ErrorCode.DeviceBusy)
                        {
                            message = Localization.GetString("Text_HardwareBusyError");
                        }
                        else if (error.CommandErrorCode == ErrorCode.DeviceDegradedModeError)
                        {
                            message = Localization.GetString("Text_Degraded_Mode_Error");
                        }
                        else
                        {
                            // Formats the code as its integer value followed by its enum name. For
                            // example, a member named X with value 5 becomes "5 (X)", which fills
                            // the placeholder in Text_HardwareError.
                            var errorCodeStr = $"{(int)error.CommandErrorCode} ({error.CommandErrorCode})";
                            message = string.Format(Localization.GetString("Text_HardwareError"), errorCodeStr);
                        }

                        break;
                    }
                case ErrorType.ConnectivityCoMoDeviceAuthenticationFail:
                    {
                        // An authentication failure is reported only through the callback. The end
                        // call passes no message, skips the warning and uses
                        // DispatchEndEvent.Never, and the return bypasses ShowMessageAsync below.
                        Callback?.OnAuthError();
                        await EndAsync(isSuccessful: false, message: null, skipWarningMessage: true, DispatchEndEvent.Never);
                        return;
                    }
                case ErrorType.NotSupported:
                    {
                        message = Localization.GetString("Text_FeatureNotSupported");
                        break;
                    }
                default:
                    {
                        message = Localization.GetString("Text_CommunicatingError");
                        break;
                    }
            }

            // In every other case the message is shown first and then also passed to EndAsync as
            // the failure reason.
            await ShowMessageAsync(message);
            await EndAsync(isSuccessful: false, message: message, skipWarningMessage: false);
        }
    }
}
