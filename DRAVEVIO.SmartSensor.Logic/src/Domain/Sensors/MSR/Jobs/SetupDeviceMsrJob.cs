/*
 * Sets up an MSR sensor as one job. After the base begins the job, the device is authenticated. A
 * loop then reads device info and applies the network configuration first and the platform
 * settings second, until both have succeeded. The firmware update runs last, and only its success
 * ends the job successfully. Three per-run flags track progress and are reset at the start of each
 * run. The commissioned flag is passed to the callback in OnEnd so callers can tell an
 * already-assigned sensor apart from other failures. Network settings come from a popup dialog
 * whose callback is bridged to await with TaskCompletionSource.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetupDevice;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    public class SetupDeviceMsrJob : SdkJobMsrBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Fixed APN and phone number, used in place of the user's GPRS entries when the
        /// configuration marks the SIM as the built-in one.
        /// </summary>
        private const string DRAVEVIOSimApn = "abbservice";
        public const string DRAVEVIOSimPhoneNo = "*99#";

        private readonly IPopupManager _popup;
        private readonly ISessionStore _sessionStore;
        /// <summary>
        /// Progress flags for one run. _isCommissioned feeds OnEnd, while _initNetwork and
        /// _initPlatform together decide IsDeviceReady.
        /// </summary>
        private bool _isCommissioned;
        private bool _initNetwork;
        private bool _initPlatform;

        public SetupDeviceMsrJob(ILocalization localization, IPopupManager popup, IConnectivityManager connectivity, ISessionStore sessionStore) 
            : base(localization, popup, connectivity)
        {
            _popup = popup;
            _sessionStore = sessionStore;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Reset on every run so that a reused job instance does not carry a previous run's
            // progress or commissioned state.
            _isCommissioned = false;
            _initNetwork = false;
            _initPlatform = false;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                var authenticated = await AuthenticateAsync();
                if (authenticated)
                {
                    var initialized = await SetupDeviceAsync();
                    if (initialized)
                    {
                        // If the update returns false, no success end is issued here.
                        bool firmwareUpdated = await TryFirmwareUpdateAsync();
                        if (firmwareUpdated)
                            await EndAsync(true);
                    }
                }
            }
        }

        private async Task<bool> SetupDeviceAsync()
        {
            // Device info is re-read on each pass, so the commissioned check repeats after every
            // step. Typical trace: pass 1 applies the network configuration and sets _initNetwork;
            // pass 2 sets the platform and _initPlatform; the loop then exits with true. A null
            // read or any failed step returns false at once.
            while (!IsDeviceReady())
            {
                var deviceInfo = await ReadDeviceInfoAsync();
                if (deviceInfo == null) return false;
        
                if (!await ProcessDeviceInfoAsync(deviceInfo)) return false;
            }
            return true;
        }
        
        private bool IsDeviceReady()
        {
            return _initNetwork && _initPlatform;
        }
        
        private async Task<bool> ProcessDeviceInfoAsync(MSRDeviceInfoResponse deviceInfo)
        {
            // Checked before any configuration step, so a commissioned device stops setup with a
            // failure even if network or platform settings are still pending.
            if (deviceInfo.IsCommissioned)
                return await HandleDeviceIsCommissionedAsync();
        
            if (!_initNetwork)
                return await HandleSetNetworkConfigAsync(deviceInfo);
        
            if (!_initPlatform)
                return await HandleSetPlatformSettingsAsync();
        
            return true; // Device is fully set up
        }
        
        private async Task<bool> HandleDeviceIsCommissionedAsync()
        {
            // Set before EndAsync so that OnEnd, which EndAsync may trigger, already sees the
            // flag.
            _isCommissioned = true;
            await EndAsync(false, Localization.GetString("Error_SensorAlreadyAssigned"));
            return false;
        }
        
        private async Task<bool> HandleSetNetworkConfigAsync(MSRDeviceInfoResponse deviceInfo)
        {
            await _popup.ShowProgressAsync(Localization.GetString("SetNetworkConfiguration_Progress"));
        
            // If the user declines, the network step counts as done without sending anything, and
            // the loop moves on to the platform settings.
            if (await IsSetupNetworkConfirmedAsync(deviceInfo))
            {
                var networkConfig = await ProvideNetworkConfigurationAsync();
                if (networkConfig != null)
                {
                    // The command result becomes the flag directly. A false result stops the loop
                    // in SetupDeviceAsync, because this method returns the flag.
                    _initNetwork = await SetNetworkConfigurationAsync(networkConfig);
                }
                else
                {
                    // A null configuration means the dialog was not confirmed. The job ends as
                    // failed and false is returned, because _initNetwork is still unset.
                    await EndAsync(false);
                }
            }
            else
            {
                // Skip setting network configuration
                _initNetwork = true;
            }
            return _initNetwork;
        }
        
        private async Task<bool> HandleSetPlatformSettingsAsync()
        {
            // The device gets the current session's auth token as its API key, plus the configured
            // API URL with every "V8_7" substring removed.
            var request = new MSRPlatformEnvironmentRequest
            {
                ApiKey = _sessionStore.AuthSession.AuthToken,
                Url = Configuration.ApiUrl.Replace("V8_7", string.Empty)
            };
            
            _initPlatform = await SetCommonPlatformKeyAsync(request);
            return _initPlatform;
        }
        
        private async Task<bool> IsSetupNetworkConfirmedAsync(MSRDeviceInfoResponse deviceInfo)
        {
            // The prompt appears only when the unit is not Disconnected; when Disconnected,
            // configuration goes ahead without asking.
            if (deviceInfo.ConnectionStatus != MSRConnectionStatus.Disconnected)
            {
                // Bridges the callback-based dialog into an awaitable result. Only
                // DialogResult.Right produces true; any other result produces false.
                var tcs = new TaskCompletionSource<bool>();
                await _popup.ShowMessageAsync(
                    Localization.GetString("SetNetworkConfiguration_ActiveConnectionTitle"),
                    Localization.GetString("SetNetworkConfiguration_ActiveConnectionDescr"),
                    Localization.GetString("Button_Skip"),
                    Localization.GetString("Text_Configure"),
                    r => tcs.SetResult(r == DialogResult.Right));
                return await tcs.Task;
            }
            return true;
        }
        
        private async Task<MSRNetworkConfigurationRequest> ProvideNetworkConfigurationAsync()
        {
            var tcs = new TaskCompletionSource<MSRNetworkConfigurationRequest>();
            // The callback maps the dialog data only for DialogResult.Right. Any other result
            // completes with null, which the caller treats as a cancel.
            await _popup.ShowSetNetworkConfigPopupAsync((DialogResult result, NetworkConfiguration networkConfig) =>
            {
                var request = result == DialogResult.Right ? MapNetworkConfiguration(networkConfig) : null;
                tcs.TrySetResult(request);
            });
            return await tcs.Task;
        }
        
        private MSRNetworkConfigurationRequest MapNetworkConfiguration(NetworkConfiguration config)
        {
            var request = new MSRNetworkConfigurationRequest();
            
            // Only Lan and Gprs are mapped. Any other connection type returns a request with no
            // connection type and no settings filled in.
            if (config.ConnectionType == ConnectionType.Lan)
            {
                LanConfiguration lan = config.LanConfig;
                request.ConnectionType = MSRConnectionType.Lan;
                request.Lan.Address = lan.IPAddress;
                request.Lan.Network = lan.SubnetMask;
                request.Lan.Gateway = lan.Gateway;
                // The request field has the opposite meaning to AutoDHCP, so the value is
                // inverted: AutoDHCP true gives StaticDhcp false.
                request.Lan.StaticDhcp = !lan.AutoDHCP;
                request.Lan.Dns1 = lan.Dns1;
                request.Lan.Dns2 = lan.Dns2;
            }
            else if (config.ConnectionType == ConnectionType.Gprs)
            {
                GprsConfiguration gprs = config.GprsConfig;
                request.ConnectionType = MSRConnectionType.Gprs;
            
                // For the built-in SIM, only the fixed APN and phone number are sent. Username and
                // password are left unset.
                if (gprs.IsDRAVEVIOSim)
                {
                    request.Gprs.Apn = DRAVEVIOSimApn;
                    request.Gprs.PhoneNo = DRAVEVIOSimPhoneNo;
                }
                else
                {
                    request.Gprs.Apn = gprs.APN;
                    request.Gprs.PhoneNo = gprs.PhoneNo;
                    request.Gprs.Username = gprs.Username;
                    request.Gprs.Password = gprs.Password;
                }
            }
            return request;
        }
        
        private async Task<bool> TryFirmwareUpdateAsync()
        {
            // The progress popup is shown before the update, and the update's result alone decides
            // whether ExecuteJobAsync ends the job successfully.
            await _popup.ShowProgressAsync(Localization.GetString("Text_UpdateFirmware_Progress"));
            return await UpdateFirmwareAsync();
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Ignores the device and passes the commissioned flag, so the callback can tell an
            // already-assigned sensor apart from other failures. It does nothing when no callback
            // was supplied.
            Callback?.OnEnd(isSuccessful, _isCommissioned, message);
        }
    }
}
