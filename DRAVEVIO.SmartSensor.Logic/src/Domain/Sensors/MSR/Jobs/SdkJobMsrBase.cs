/*
 * Base for jobs that talk to MSR sensors through the connectivity SDK. Each command helper passes
 * one MSRCommands entry to the inherited ExecuteCommandAsync, with this object as the listener and
 * an optional request as custom data. Because the class implements the MSR listener interfaces,
 * command errors come back to OnError, which reports them and ends the job. Opening and closing
 * the connection toggle ConnectivityDisabled on the connectivity manager, so the flag is set for
 * the whole time between the two calls. GetDevice strips any "__" suffix from the id before
 * building the SDK device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Utils;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    /// <summary>
    /// Implements IMSRListener and IMSRProcessorListener so that every command helper below can
    /// pass itself as the listener and receive error callbacks in OnError.
    /// </summary>
    public abstract class SdkJobMsrBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>,
        IMSRListener, IMSRProcessorListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        #region Fields

        /// <summary>
        /// Shared connectivity manager whose ConnectivityDisabled flag is switched by the open and
        /// close overrides.
        /// </summary>
        private readonly IConnectivityManager _connectivity;

        #endregion

        #region Constructors

        public SdkJobMsrBase(ILocalization localization, IPopupManager popup, IConnectivityManager connectivity)
            : base(localization, popup)
        {
            _connectivity = connectivity;
        }

        #endregion

        /// <summary>
        /// Keeps only the text before the first "__" separator. For example "A1B2__3" becomes
        /// "A1B2", and an id with no separator is used whole.
        /// </summary>
        public override Device GetDevice(string deviceId)
        {
            var parts = deviceId.Split(new[] { "__" }, StringSplitOptions.None);
            var actualDeviceId = parts.First();
            return MSRUtils.BuildDevice(actualDeviceId);
        }

        #region Connectivity

        protected override Task<bool> OpenConnectionAsync(bool? pairWithDevice = null)
        {
            // Set before the base opens the connection, so the flag is already raised while the
            // connection is being opened and paired.
            _connectivity.ConnectivityDisabled = true;
            return base.OpenConnectionAsync(pairWithDevice);
        }

        protected override Task<bool> CloseConnectionAsync()
        {
            // Cleared before the base closes, undoing the change made in OpenConnectionAsync.
            _connectivity.ConnectivityDisabled = false;
            return base.CloseConnectionAsync();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Authentication is the only helper that passes a flow event, AuthenticatingEvent, along
        /// with the command.
        /// </summary>
        protected async Task<bool> AuthenticateAsync() => 
            await ExecuteCommandAsync(
                    MSRCommands.Instance.Authenticate,
                    CustomFlowEvents.AuthenticatingEvent,
                    this);

        protected async Task<MSRDeviceInfoResponse> ReadDeviceInfoAsync() =>
            await ExecuteCommandAsync(
                    MSRCommands.Instance.GetDeviceInfo,
                    listener: this);

        protected async Task<string> ReadFirmwareVersionAsync() =>
            await ExecuteCommandAsync(
                    MSRCommands.Instance.ReadFirmware,
                    listener: this);

        /// <summary>
        /// The request object is passed as customData. The same pattern carries the payload for
        /// each helper that takes an argument.
        /// </summary>
        protected async Task<MSRAssetResponse> AddAssetAsync(MSRAssetRequest assetRequest) =>
            await ExecuteCommandAsync(
                MSRCommands.Instance.AddNewAsset,
                listener: this,
                customData: assetRequest);

        /// <summary>
        /// The asset id itself is the custom data. The result reports whether the delete command
        /// succeeded.
        /// </summary>
        protected async Task<bool> DeleteAssetAsync(int assetId) =>
            await ExecuteCommandAsync(
                MSRCommands.Instance.DeleteAsset,
                listener: this,
                customData: assetId);

        protected async Task<IMSRNameplateRequest> ReadNameplateAsync(MSRReadNameplateRequest nameplateRequest) =>
            await ExecuteCommandAsync(
                MSRCommands.Instance.ReadNameplate,
                listener: this,
                customData: nameplateRequest);

        protected async Task<bool> WriteNameplateAsync(MSRWriteNameplateRequest nameplateRequest) =>
            await ExecuteCommandAsync(
                MSRCommands.Instance.WriteNameplate,
                listener: this,
                customData: nameplateRequest);

        protected async Task<bool> SetCommonPlatformKeyAsync(MSRPlatformEnvironmentRequest environment) =>
            await ExecuteCommandAsync(
                MSRCommands.Instance.SetPlatformEnvironment,
                listener: this,
                customData: environment);

        protected async Task<bool> SetNetworkConfigurationAsync(MSRNetworkConfigurationRequest network) =>
            await ExecuteCommandAsync(
                MSRCommands.Instance.SetNetworkConfiguration,
                listener: this,
                customData: network);

        /// <summary>
        /// The list of profile ids is passed unchanged as the command's custom data.
        /// </summary>
        protected async Task<MSRProfileConnectionInfoResponse> GetProfileConnectionInfoAsync(List<int> profileIds) =>
            await ExecuteCommandAsync(
                MSRCommands.Instance.GetProfileConnectionInfo,
                listener: this,
                customData: profileIds);

        protected async Task<MSRMeasurementIntervalResponse> ReadMeasurementIntervalAsync() =>
            await ExecuteCommandAsync(
                MSRCommands.Instance.ReadMeasurementInterval,
                listener: this);

        protected async Task<bool> TriggerMeasurementAsync() =>
            await ExecuteCommandAsync(
                MSRCommands.Instance.TriggerMeasurement,
                listener: this);

        protected async Task<bool> UpdateFirmwareAsync() => 
            await ExecuteCommandAsync(
                    MSRCommands.Instance.UpdateFirmware,
                    listener: this);

        #endregion

        #region IDeviceCommandListener

        /// <summary>
        /// Error callback from the SDK listener. It first shows the generic localized communication
        /// error, then ends the job as failed with that same message, so the caller's end
        /// notification carries the text the user saw.
        /// </summary>
        public virtual async void OnError(MSRError error)
        {
            var message = Localization.GetString("Text_CommunicatingError");
            await ShowMessageAsync(message);
            await EndAsync(false, message);
        }

        #endregion
    }
}
