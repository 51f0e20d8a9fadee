/*
 * Serves as the common base for jobs that drive a SALT device: each protected helper runs one
 * SALTCommands command through the inherited ExecuteCommandAsync, with this object as the
 * listener, and the listener methods declared here receive the outcomes. Derived jobs call
 * BeginAsync, chain these helpers inside ExecuteJobAsync and finish with EndAsync. Most listener
 * methods are empty virtual hooks for a subclass to override; OnAuthenticateSuccess forwards the
 * passkey to the callback, and OnError ends the job.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.EventLogs;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs
{
    public abstract class SdkJobSaltBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>,
        ISALTListener, IAuthenticateListener, ISALTProcessorListener, IAuthenticateResetListener,
        IReadMeasurementsListener, IReadFirmwareListener, IReadSelfTestListener, IReadTrendCurrentListener,
        IWriteNameplateListener, IReadNameplateListener, ITurnOnOffListener,
        IPurgeListener, IWriteCartridgeInfoListener, IWriteFirmwareListener, ICheckBootloaderModeListener, IReadDispenseLogListener, IReadEventLogListener
        where TParameter : Contracts.Jobs.SdkJobParameterBase where TCallback : Contracts.Jobs.ISdkJobCallback
    {
        public SdkJobSaltBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected async Task<bool> AuthenticateAsync(string passkey = null)
        {
            // Picks the secret in falling priority: a non-empty passkey argument, then
            // SensorInfo.AuthenticationPassKey if it is non-empty, else
            // SensorInfo.AuthenticationID. For example, with passkey null and
            // AuthenticationPassKey empty, the ID is sent. When the argument is empty,
            // Parameter.SensorInfo must be set or the lookup throws.
            var password = !string.IsNullOrEmpty(passkey) ? 
                passkey : !string.IsNullOrEmpty(Parameter.SensorInfo.AuthenticationPassKey) ?
                Parameter.SensorInfo.AuthenticationPassKey : Parameter.SensorInfo.AuthenticationID;

            // The authentication, nameplate and firmware-read helpers pass a CustomFlowEvents
            // value as the second argument. The measurement, self-test, on/off, purge,
            // firmware-write and bootloader helpers pass null there.
            return await ExecuteCommandAsync(
                SALTCommands.Instance.Authenticate, CustomFlowEvents.AuthenticatingEvent, this, password);
        }

        /// <summary>
        /// Sends newPin under the same authenticating flow event as AuthenticateAsync. The
        /// nameplate job passes the default passkey, and the password job passes the new password.
        /// </summary>
        protected async Task<bool> AuthenticateResetAsync(string newPin)
        {
            return await ExecuteCommandAsync(
                SALTCommands.Instance.AuthenticateReset, CustomFlowEvents.AuthenticatingEvent, this, newPin);
        }

        protected async Task<SALTNameplate> ReadNameplateAsync()
        {
            return await ExecuteCommandAsync(
                SALTCommands.Instance.ReadNameplate, CustomFlowEvents.ReadingNameplateEvent, this, null);
        }

        protected async Task<bool> WriteNameplateAsync(SALTNameplate request)
        {
            return await ExecuteCommandAsync(
                SALTCommands.Instance.WriteNameplate, CustomFlowEvents.WriteNameplateEvent, this, request);
        }

        protected async Task<SALTMeasurementsResponse> ReadMeasurementsAsync(SALTMeasurementsRequest request)
        {
            return await ExecuteCommandAsync(
                SALTCommands.Instance.ReadMeasurements, null, this, request);
        }

        protected async Task<string> ReadFirmwareVersionAsync()
        {
            return await ExecuteCommandAsync(
                SALTCommands.Instance.ReadFirmware, CustomFlowEvents.ReadingFirmwareEvent, this, null);
        }

        protected async Task<SALTSelfTest> ReadSelfTestAsync()
        {
            return await ExecuteCommandAsync(
                SALTCommands.Instance.ReadSelfTest, null, this, null);
        }

        protected async Task<bool> TurnOnOffAsync(bool turnOn)
        {
            return await ExecuteCommandAsync(SALTCommands.Instance.TurnOnOff, null, this, turnOn);
        }

        /// <summary>
        /// This is the only helper that forwards a cancellation token. The default token never
        /// cancels, so without one the purge runs until the command finishes.
        /// </summary>
        protected async Task<bool> PurgeAsync(CancellationToken cancellation = default(CancellationToken))
        {
            return await ExecuteCommandAsync(SALTCommands.Instance.StartPurge, null, this, null, cancellation);
        }

        protected async Task<bool> UpdateFirmwareAsync(SALTFirmware firmware)
        {
            return await ExecuteCommandAsync(SALTCommands.Instance.WriteFirmware, null, this, firmware);
        }

        /// <summary>
        /// Returns a nullable bool, so callers must treat null as an outcome separate from true and
        /// false.
        /// </summary>
        protected async Task<bool?> CheckBootloaderModeAsync()
        {
            return await ExecuteCommandAsync(SALTCommands.Instance.CheckBootloaderMode, null, this, null);
        }

        public virtual void OnAuthenticateSuccess()
        {
            // The null-conditional chain guards against a missing Parameter or SensorInfo. Only a
            // null passkey suppresses the report, so an empty string is still passed to
            // OnAidGenerated.
            if (((Contracts.Jobs.SdkJobParameterBase)Parameter)?.SensorInfo?.AuthenticationPassKey != null)
                Callback?.OnAidGenerated(Parameter.SensorInfo.AuthenticationPassKey);
        }

        public virtual void OnAuthenticateResetSuccess()
        {
        }

        public virtual void OnPinBlocked(ushort blockTime)
        {
        }

        public virtual void OnWriteNameplateSuccess()
        {
        }

        public virtual void OnReadNameplateSuccess(SALTNameplate nameplate)
        {
        }

        public virtual void OnMeasurementsRead(SALTMeasurementsResponse measurement)
        {
        }

        public virtual void OnSelfTestRead(SALTSelfTest selfTest)
        {
        }

        public virtual void OnReadTrendCurrent(SALTTrend trend)
        {
        }

        public virtual void OnFirmwareRead(string firmwareVersion)
        {
        }

        public virtual void OnTurnedOnOff(bool turnedOn)
        {
        }

        public virtual void OnPurgeStatusChanged(SALTPurgeStatus status)
        {
        }

        public virtual void OnWriteCartridgeInfoSuccess()
        {
        }

        /// <summary>
        /// WriteFirmwareSaltJob overrides this method and OnFirmwareUpdateComplete to report
        /// progress and end the job; the base versions do nothing.
        /// </summary>
        public virtual void OnFirmwareProgress(int current, int total)
        {
        }

        public virtual void OnFirmwareUpdateComplete()
        {
        }
        public virtual void OnBootloaderModeStatusReceived(bool isBootloaderMode)
        {
        }

        public virtual void OnDispenseLogRead(IEnumerable<SALTDispenseLogEntry> dispenseLog)
        {
        }

        public virtual void OnEventLogRead(IEnumerable<SALTEventLogEntry> eventLog)
        {
        }

        /// <summary>
        /// As an async void handler, it returns to its caller at the first await, and that caller
        /// does not see exceptions thrown by the awaited calls.
        /// </summary>
        public virtual async void OnError(SALTError error)
        {
            switch (error.Type)
            {
                // An authentication failure is reported through OnAuthError first; the job then
                // ends with no message and DispatchEndEvent.Never.
                case SALTErrorType.AuthFailure:
                    Callback?.OnAuthError();
                    await EndAsync(false, null, true, DispatchEndEvent.Never);
                    break;
                // Any other error type shows the localized communication error text, then ends the
                // job unsuccessfully with that same text as its message.
                default:
                    var errorMsg = Localization.GetString("Text_CommunicatingError");
                    await ShowMessageAsync(errorMsg);
                    await EndAsync(false, errorMsg);
                    break;
            }
        }
    }
}
