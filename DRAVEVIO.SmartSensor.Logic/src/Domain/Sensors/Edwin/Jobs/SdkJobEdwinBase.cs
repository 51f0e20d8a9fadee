using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.CustomFlowEvents;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    /// <summary>
    /// Base for Edwin jobs: wraps the Edwin commands and is the listener of every command it issues.
    /// </summary>
    public abstract class SdkJobEdwinBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>,
        IAuthenticateListener, IWriteTimeListener, IReadNameplateListener, IWriteNameplateListener, IReadSettingsListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        protected SdkJobEdwinBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected async Task<bool> AuthenticateAsync(string passkey = null)
        {
            // An explicit passkey wins, then the stored pass key, then the authentication ID.
            var password = !string.IsNullOrEmpty(passkey) ? passkey
                : !string.IsNullOrEmpty(Parameter.SensorInfo.AuthenticationPassKey) ? Parameter.SensorInfo.AuthenticationPassKey
                : Parameter.SensorInfo.AuthenticationID;
            return await ExecuteCommandAsync(EdwinCommands.Instance.Authenticate, AuthenticatingEvent, this, password);
        }

        protected async Task<bool> WriteTimeAsync() =>
            await ExecuteCommandAsync(EdwinCommands.Instance.WriteTime, WriteTimeEvent, this, DateUtils.GetUtcEpochSecondsNow());

        protected async Task<EdwinNameplate> ReadNameplateAsync() =>
            await ExecuteCommandAsync(EdwinCommands.Instance.ReadNameplate, ReadingNameplateEvent, this);

        protected async Task<bool> WriteNameplateAsync(EdwinNameplate nameplate) =>
            await ExecuteCommandAsync(EdwinCommands.Instance.WriteNameplate, WriteNameplateEvent, this, nameplate);

        /// <summary>
        /// Reads the settings of the sensor's known firmware version.
        /// </summary>
        protected async Task<EdwinSettings> ReadSettingsAsync() =>
            await ExecuteCommandAsync(EdwinCommands.Instance.ReadSettings, ReadingConfig, this, Parameter.SensorInfo.FirmwareVersion);

        public virtual void OnAuthenticateSuccess()
        {
            if (Parameter?.SensorInfo?.AuthenticationPassKey != null)
                Callback?.OnAidGenerated(Parameter.SensorInfo.AuthenticationPassKey);
        }

        public virtual void OnTimeWritten()
        {
        }

        public virtual void OnNameplateRead(EdwinNameplate nameplate)
        {
        }

        public virtual void OnNameplateWritten()
        {
        }

        public virtual void OnSettingsRead(EdwinSettings settings)
        {
        }

        /// <summary>
        /// A refused passkey goes to the callback and ends the job without an end event; other
        /// errors show a message and end the job as failed.
        /// </summary>
        public virtual async void OnError(EdwinError error)
        {
            if (error.Type == EdwinErrorType.AuthenticationFailed)
            {
                Callback?.OnAuthError();
                await EndAsync(false, null, skipWarningMessage: true, DispatchEndEvent.Never);
                return;
            }
            var message = Localization.GetString("Text_CommunicatingError");
            await ShowMessageAsync(message);
            await EndAsync(false, message);
        }
    }
}
