/*
 * Gives SmartSensor-family jobs one wrapper per sensor command, each running through the base
 * ExecuteCommandAsync with a flow event or none and this job as listener, so the sensor's replies
 * come back to the hooks below. Those hooks are empty virtuals for subclasses, except
 * authentication success, which reports the stored pass key as a generated aid, and errors, which
 * end the job.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.CustomFlowEvents;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    /// <summary>
    /// Base for jobs that drive a SmartSensor-family sensor with the base command set (or a
    /// family's set that extends it); it is the listener of every command it issues.
    /// </summary>
    public abstract class SdkJobSmartSensorBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>, ISmartSensorListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        /// <summary>
        /// Uses the shared base command set; a family with its own extending set passes it through
        /// the other constructor.
        /// </summary>
        protected SdkJobSmartSensorBase(ILocalization localization, IPopupManager popup)
            : this(localization, popup, SmartSensorBaseCommands.Instance)
        {
        }

        protected SdkJobSmartSensorBase(ILocalization localization, IPopupManager popup, SmartSensorBaseCommands commands)
            : base(localization, popup)
        {
            Commands = commands;
        }

        /// <summary>
        /// Fixed at construction, so every wrapper runs against the same command set for the job's
        /// life.
        /// </summary>
        protected SmartSensorBaseCommands Commands { get; }

        /// <summary>
        /// Reads Parameter.SensorInfo without null checks, so the job's parameter and its sensor
        /// info must be set before this runs.
        /// </summary>
        protected async Task<bool> AuthenticateAsync(string passkey = null)
        {
            // An explicit passkey wins, then the stored pass key, then the authentication ID.
            var password = !string.IsNullOrEmpty(passkey) ? passkey
                : !string.IsNullOrEmpty(Parameter.SensorInfo.AuthenticationPassKey) ? Parameter.SensorInfo.AuthenticationPassKey
                : Parameter.SensorInfo.AuthenticationID;
            // Example: with no passkey and a stored pass key set, the stored key is sent; with
            // both empty, whatever AuthenticationID holds is sent.
            return await ExecuteCommandAsync(Commands.Authenticate, AuthenticatingEvent, this, password);
        }

        /// <summary>
        /// Shares the authenticating flow event with AuthenticateAsync but sends a reset request in
        /// place of a password.
        /// </summary>
        protected async Task<bool> AuthenticateResetAsync(AuthenticateResetRequest request) =>
            await ExecuteCommandAsync(Commands.AuthenticateReset, AuthenticatingEvent, this, request);

        protected async Task<string> ReadFirmwareAsync() =>
            await ExecuteCommandAsync(Commands.ReadFirmware, ReadingFirmwareEvent, this);

        protected async Task<SmartSensorTagConfig> ReadConfigAsync() =>
            await ExecuteCommandAsync(Commands.ReadConfig, ReadingConfig, this);

        protected async Task<bool> WriteConfigAsync(SmartSensorTagConfig config) =>
            await ExecuteCommandAsync(Commands.WriteConfig, WriteConfig, this, config);

        /// <summary>
        /// The UTC epoch milliseconds are taken when this call runs, not when the job started.
        /// </summary>
        protected async Task<bool> WriteTimeAsync() =>
            await ExecuteCommandAsync(Commands.WriteTime, WriteTimeEvent, this, DateUtils.GetUtcEpochMillisNow());

        /// <summary>
        /// This and the wrappers below pass no flow event, unlike the reads and writes above.
        /// </summary>
        protected async Task<bool> SetTimeZoneAsync(int utcOffset) =>
            await ExecuteCommandAsync(Commands.SetTimeZone, null, this, utcOffset);

        protected async Task<bool> SetPowerSavingConfigAsync(SmartSensorPowerSavingConfig config) =>
            await ExecuteCommandAsync(Commands.SetPowerSavingConfig, null, this, config);

        protected async Task<bool> SetSyncSpeedAsync(SmartSensorSpeedSync speedSync) =>
            await ExecuteCommandAsync(Commands.SetSpeedSync, null, this, speedSync);

        protected async Task<bool> FactoryResetAsync() =>
            await ExecuteCommandAsync(Commands.FactoryReset, null, this);

        protected async Task<SmartSensorDamageReport> DamageReportAsync() =>
            await ExecuteCommandAsync(Commands.ReadDamageReport, null, this);

        protected async Task<bool> UpdateFirmwareAsync(SmartSensorFirmware firmware) =>
            await ExecuteCommandAsync(Commands.UpdateFirmware, null, this, firmware);

        /// <summary>
        /// Reports only the stored pass key, not a passkey given to AuthenticateAsync, and skips it
        /// when null; an empty string is still passed on.
        /// </summary>
        public virtual void OnAuthenticateSuccess()
        {
            if (Parameter?.SensorInfo?.AuthenticationPassKey != null)
                Callback?.OnAidGenerated(Parameter.SensorInfo.AuthenticationPassKey);
        }

        public virtual void OnAuthenticateResetSuccess()
        {
        }

        public virtual void OnFirmwareRead(string firmwareVersion)
        {
        }

        public virtual void OnTimeWriteSuccess()
        {
        }

        public virtual void OnTimeZoneSet()
        {
        }

        public virtual void OnPowerSavingConfigSet()
        {
        }

        public virtual void OnConfigRead(SmartSensorTagConfig config)
        {
        }

        public virtual void OnConfigWritten()
        {
        }

        public virtual void OnFactoryReset()
        {
        }

        public virtual void OnSpeedSyncSet()
        {
        }

        public virtual void OnDamageReportRead(SmartSensorDamageReport damageReport)
        {
        }

        public virtual void OnFirmwareProgress(int current, int total)
        {
        }

        public virtual void OnFirmwareVerifing()
        {
        }

        public virtual void OnFirmwareUpdating()
        {
        }

        public virtual void OnFirmwareUpdateComplete()
        {
        }

        /// <summary>
        /// A wrong passkey goes to the callback and ends the job without an end event; other
        /// errors show a message and end the job as failed.
        /// </summary>
        public virtual async void OnError(SmartSensorError error)
        {
            // Authentication failure is checked by type before the code, so it never gets the
            // communication message.
            if (error.Type == SmartSensorErrorType.AuthenticationFailed)
            {
                Callback?.OnAuthError();
                // No message, no warning and DispatchEndEvent.Never leave OnAuthError as the
                // caller's signal, with no end event dispatched.
                await EndAsync(false, null, skipWarningMessage: true, DispatchEndEvent.Never);
                return;
            }
            // A busy code picks the hardware-busy text; every other code falls back to the
            // communicating error.
            var message = error.Code == SmartSensorErrorCode.Busy
                ? Localization.GetString("Text_HardwareBusyError")
                : Localization.GetString("Text_CommunicatingError");
            await ShowMessageAsync(message);
            // The text shown in the popup also becomes the end message, so both match.
            await EndAsync(false, message);
        }
    }
}
