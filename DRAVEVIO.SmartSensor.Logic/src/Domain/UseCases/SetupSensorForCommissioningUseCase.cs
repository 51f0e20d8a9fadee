/*
 * Sets up a sensor for commissioning as a new asset. It runs a fixed chain of backend and device
 * steps on a Flow and reports the outcome to one caller callback. ExecuteAsync resets the per-run
 * state, builds the guarded step list and starts the flow. Each step starts a sub use case with
 * this object as its callback, and that callback advances with Next, ends with Fail, or offers a
 * retry dialog. The steps share mutable state: the caller's sensor object, whose firmware version
 * and type key are rewritten in place, plus the backend sensor info with its authentication id,
 * the collected feature requests, the chosen profiles, and the reset and reboot flags.
 * BuildResultAsync turns that state into the success result, and ExecuteAsync must run before
 * Stop.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadBatteryMode;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ShockDetection;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using AuthenticationUseCase = DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk.AuthenticationUseCase;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Implements the callback interface of every sub use case it drives, so each result comes back
    /// to this instance and is matched to its step by the interface method. All run state lives in
    /// fields that ExecuteAsync overwrites, so one instance serves one run at a time.
    /// </summary>
    public class SetupSensorForCommissioningUseCase : IUseCase<SetupSensorForCommissioningUseCase.Parameters, SetupSensorForCommissioningUseCase.ICallback>,
        AuthenticationUseCase.ICallback, SelectConfigProfileUseCase.ICallback, ShockDetectionUseCase.ICallback, SelfTestUseCase.ICallback, ReadFirmwareVersionUseCase.ICallback,
        ScanAndConnectSensorUseCase.ICallback, WriteTimeUseCase.ICallback, ResetSensorForCommissioningUseCase.ICallback, ReadSensorValuesUseCase.ICallback,
        ReadNameplateUseCase.ICallback, GetSensorInfoUseCase.ICallback, SetupDeviceUseCase.ICallback,
        CheckCriticalFirmwareUpdateUseCase.ICallback, ReadBatteryModeUseCase.ICallback
    {
        /// <summary>
        /// Sensor is required, because almost every step dereferences it. ExistingAsset may be
        /// null: profile selection then gets asset type 0, and the result carries no asset. When
        /// SensorInfoResult is null, verification fetches it from the backend.
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// This object is changed during the run. FirmwareVersion is filled after a device
            /// read, and SensorTypeKey can be replaced after profile selection, so the caller sees
            /// both changes.
            /// </summary>
            public SensorInformation Sensor { get; set; }
            public AssetExtendedResponse ExistingAsset { get; set; }
            public SensorInfoResult SensorInfoResult { get; set; }
            public bool SkipReadingNameplate { get; set; }
        }

        /// <summary>
        /// OnSuccess passes the assembled result. The fail call carries no data, because any
        /// message has already been shown in a popup before it is made.
        /// </summary>
        public interface ICallback
        {
            void OnSetupSensorForCommissioningSuccess(CommissioningParameters result);
            void OnSetupSensorForCommissioningFail();
        }

        private readonly IConnectivityManager _connectivity;
        private readonly ILocalization _localization;
        private readonly IPopupManager _popup;
        private readonly AuthenticationUseCase _authenticationUseCase;
        private readonly ShockDetectionUseCase _shockDetectionUseCase;
        private readonly SelfTestUseCase _selfTestUseCase;
        private readonly ReadFirmwareVersionUseCase _readFirmwareVersionUseCase;
        private readonly WriteTimeUseCase _writeTimeUseCase;
        private readonly SelectConfigProfileUseCase _selectConfigProfileUseCase;
        private readonly ScanAndConnectSensorUseCase _scanAndConnectSensorUseCase;
        private readonly ResetSensorForCommissioningUseCase _resetSensorForCommissioningUseCase;
        private readonly ReadSensorValuesUseCase _readSensorValuesUseCase;
        private readonly ReadNameplateUseCase _readNameplateUseCase;
        private readonly GetSensorInfoUseCase _getSensorInfoUseCase;
        private readonly SetupDeviceUseCase _setupDeviceUseCase;
        private readonly CheckCriticalFirmwareUpdateUseCase _checkCriticalFirmwareUpdateUseCase;
        private readonly PackageDropRepository _packageDropRepository;
        private readonly PlantRepository _plantRepository;
        private readonly AssetGroupRepository _assetGroupRepository;
        private readonly ReadBatteryModeUseCase _readBatteryModeUseCase;

        /// <summary>
        /// Collects feature requests from battery mode, sensor values, profile selection, shock
        /// detection and self test, in the order those steps succeed. Each source adds an entry
        /// only when it is not null. The list is assigned to the result's SensorFeatureRequests.
        /// </summary>
        private ICollection<SensorFeatureRequest> _sensorFeatureRequests;

        /// <summary>
        /// Starts as an empty instance on each run, so GetSensorInformation, GetFirmwareVersion and
        /// GetBackendNameplate can read it even when verification is skipped or the sensor is
        /// unregistered. ValidateSensorInfo replaces it, authentication sets its AuthenticationId,
        /// and a reset clears that id.
        /// </summary>
        private SensorInfoResult _sensorInfoResult;
        /// <summary>
        /// Set only by the device nameplate read. It is the second source in GetFirmwareVersion and
        /// the fallback nameplate in the result.
        /// </summary>
        private Domain.Sensors.Contracts.Jobs.ReadNameplate.Result _nameplateResult;

        /// <summary>
        /// Created in ExecuteAsync. Every step and callback advances or ends the run through it,
        /// and so do Stop and Disconnect.
        /// </summary>
        private Flow _flow;
        private Parameters _parameters;
        private ICallback _callback;
        /// <summary>
        /// Stays null until profile selection succeeds. Once set, GetBackendNameplate compares its
        /// first profile's asset type with the backend sensor's asset type.
        /// </summary>
        private List<ConfigurationProfile> _selectedConfigProfiles;
        /// <summary>
        /// Set after a successful reset. It is passed to the sensor value read and copied into the
        /// result's ResetSensor.
        /// </summary>
        private bool _isSensorReset;
        /// <summary>
        /// Set from the profile selection callback. It alone decides whether the reboot wait step
        /// runs.
        /// </summary>
        private bool _rebootRequired;

        /// <summary>
        /// Only stores collaborators. No device or backend work starts until ExecuteAsync.
        /// </summary>
        public SetupSensorForCommissioningUseCase(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, IPopupManager popup,
            AuthenticationUseCase authenticationUseCase, SelfTestUseCase selfTestUseCase, ReadFirmwareVersionUseCase readFirmwareVersionUseCase, WriteTimeUseCase writeTimeUseCase,
            ShockDetectionUseCase shockDetectionUseCase, SelectConfigProfileUseCase selectConfigProfileUseCase, ScanAndConnectSensorUseCase scanAndConnectSensorUseCase,
            ResetSensorForCommissioningUseCase resetSensorForAddAssetUseCase, ReadSensorValuesUseCase readSensorValuesUseCase, ReadNameplateUseCase readNameplateUseCase,
            GetSensorInfoUseCase getSensorInfoUseCase, SetupDeviceUseCase setupDeviceUseCase, CheckCriticalFirmwareUpdateUseCase checkCriticalFirmwareUpdateUseCase,
            ReadBatteryModeUseCase readBatteryModeUseCase, PackageDropRepository packageDropRepository, PlantRepository plantRepository, AssetGroupRepository assetGroupRepository)
        {
            this._connectivity = connectivity;
            this._popup = popup;
            this._localization = localization;

            this._authenticationUseCase = authenticationUseCase;
            this._selfTestUseCase = selfTestUseCase;
            this._readFirmwareVersionUseCase = readFirmwareVersionUseCase;
            this._writeTimeUseCase = writeTimeUseCase;
            this._shockDetectionUseCase = shockDetectionUseCase;
            this._selectConfigProfileUseCase = selectConfigProfileUseCase;
            this._scanAndConnectSensorUseCase = scanAndConnectSensorUseCase;
            this._resetSensorForCommissioningUseCase = resetSensorForAddAssetUseCase;
            this._readSensorValuesUseCase = readSensorValuesUseCase;
            this._readNameplateUseCase = readNameplateUseCase;
            this._getSensorInfoUseCase = getSensorInfoUseCase;
            this._setupDeviceUseCase = setupDeviceUseCase;
            this._checkCriticalFirmwareUpdateUseCase = checkCriticalFirmwareUpdateUseCase;
            this._readBatteryModeUseCase = readBatteryModeUseCase;
            this._packageDropRepository = packageDropRepository;
            this._plantRepository = plantRepository;
            this._assetGroupRepository = assetGroupRepository;
        }

        /// <summary>
        /// Clears every field from any earlier run before building the flow, so a reused instance
        /// does not carry over a nameplate, profiles, flags or features. A null callback is
        /// allowed, and the outcome is then visible only through popups.
        /// </summary>
        public Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;
            _nameplateResult = null;
            _selectedConfigProfiles = null;
            _isSensorReset = false;
            _rebootRequired = false;

            // A new list and a new empty info object on each run keep this run's data apart from a
            // result that was already handed out.
            _sensorFeatureRequests = new List<SensorFeatureRequest>();
            _sensorInfoResult = new SensorInfoResult();

            // Steps run in this order because later steps read state set by earlier ones. The
            // firmware read sets the version that the battery, reset, profile and nameplate checks
            // use. Resetting clears the authentication id before values are read and the time is
            // written.
            _flow = Flow.CreateFlow(
                FlowTask.New(VerifyCommissioning).ExecuteIf(IsVerificationRequired),
                FlowTask.New(CheckCriticalFirmwareUpdate).ExecuteIf(IsCheckCriticalFirmwareUpdateRequired),
                FlowTask.New(AuthenticateSensor).ExecuteIf(IsAuthenticateSensorRequired),
                FlowTask.New(ReadFirmware).ExecuteIf(IsReadFirmwareRequired),
                FlowTask.New(ValidateFirmwareVersion),
                FlowTask.New(ReadBatteryMode).ExecuteIf(IsReadBatteryModeRequiredAsync),
                FlowTask.New(SetupDevice).ExecuteIf(IsSetupDeviceRequired),
                FlowTask.New(ResetSensor).ExecuteIf(IsResetSensorSupportedAsync),
                FlowTask.New(ReadSensorValues),
                FlowTask.New(WriteTime).ExecuteIf(IsWriteTimeRequired),
                FlowTask.New(SelectConfigurationProfile).ExecuteIf(IsConfigurationProfileRequiredAsync),
                FlowTask.New(WaitForRebooting).ExecuteIf(IsWaitingForRebootRequired),
                FlowTask.New(ReadNameplate).ExecuteIf(IsReadNameplateRequired),
                FlowTask.New(ShockDetection).ExecuteIf(IsShockDetectionRequired).Optional(),
                FlowTask.New(SelfTest).ExecuteIf(IsSelfTestRequired).Optional(),
                FlowTask.New(Disconnect).ExecuteIf(() => _flow.IsFailed).RunEvenIfFlowFails());

            // Start only schedules the flow. The outcome arrives later through OnSuccess or
            // OnFail, so the returned task means nothing about success.
            _flow.Start(OnSuccess, OnFail);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Clears the collected features and stops the sub use cases through Disconnect. The Next
        /// call inside Disconnect also advances the current flow.
        /// </summary>
        public void Stop()
        {
            _sensorFeatureRequests.Clear();
            Disconnect();
        }

        #region Task Steps

        /// <summary>
        /// The answer comes from the commissioning registration that is resolved for the sensor's
        /// type key.
        /// </summary>
        private bool IsVerificationRequired()
        {
            var commissioning = DependencyManager.ResolveKeyedOrDefault<ISensorCommissioning>(_parameters.Sensor.SensorTypeKey);
            return commissioning.IsVerificationRequired;
        }

        /// <summary>
        /// This is async void, as every step is. The flow learns the outcome only through Next or
        /// Fail in this method or in a callback, so each path must call exactly one of them, or the
        /// flow stalls.
        /// </summary>
        private async void VerifyCommissioning()
        {
            // The progress popup stays up across the following awaits. OnSuccess and OnFail hide
            // it.
            await _popup.ShowProgressAsync(_localization.GetString("Text_VerifyCommissioning"), true);

            string sensorId = _parameters.Sensor?.DeviceID;
            // Asset groups are loaded before the id check. An empty list means the user has no
            // group to place an asset in, so commissioning stops.
            var assetGroups = await _assetGroupRepository.GetAllAsync();

            // A missing device id fails without a message because OnFail shows only string
            // payloads.
            if (string.IsNullOrEmpty(sensorId))
            {
                _flow.Fail(null);
            }
            else if (!assetGroups.Any())
            {
                // The message is shown here, and Fail gets null so that OnFail does not show a
                // second one.
                await _popup.ShowMessageAsync(_localization.GetString("NoAccessToAssetGroups_Title"), _localization.GetString("NoAccessToAssetGroups_Text"));
                _flow.Fail(null);
            }
            else if (_parameters.SensorInfoResult == null)
            {
                // Continues in OnGetSensorInfoSuccess or OnGetSensorInfoFail, which advance the
                // flow.
                var invocationParameters = new GetSensorInfoUseCase.Parameters { SensorId = sensorId, SensorType = _parameters.Sensor.SensorTypeKey.SensorType };
                await this._getSensorInfoUseCase.ExecuteAsync(invocationParameters, this);
            }
            else
            {
                // A result supplied by the caller is reused, and no backend call is made.
                ValidateSensorInfo(_parameters.SensorInfoResult);
            }
        }

        /// <summary>
        /// A backend answer goes through the same registration and commissioned checks as a result
        /// supplied by the caller.
        /// </summary>
        void GetSensorInfoUseCase.ICallback.OnGetSensorInfoSuccess(SensorInfoResult sensorInfo)
        {
            ValidateSensorInfo(sensorInfo);
        }

        void GetSensorInfoUseCase.ICallback.OnGetSensorInfoFail(ApiError error)
        {
            // An unregistered sensor does not stop the flow here. _sensorInfoResult then stays the
            // empty instance from ExecuteAsync, so later steps see no backend sensor and no
            // authentication id.
            if (error.ErrorCode == ApiErrorCode.SensorNotRegistered)
            {
                _flow.Next();
            }
            else
            {
                // This is the only retry here flagged as a network error. The device steps pass
                // false.
                ShowRetryDialog("Dialog_Title_Retry_Verify_Commissioning", true, error.Message);
            }
        }

        /// <summary>
        /// Stores the result first, so later steps see it even on the failure paths. When
        /// IsRegistered is true, Sensor is dereferenced directly, so a registered result must carry
        /// a Sensor.
        /// </summary>
        private void ValidateSensorInfo(SensorInfoResult sensorInfo)
        {
            _sensorInfoResult = sensorInfo;

            // The sensor must be registered and not yet commissioned. Either failure ends the flow
            // with a localized message.
            if (!_sensorInfoResult.IsRegistered)
                _flow.Fail(_localization.GetString("Error_SensorNotFound"));
            else if (_sensorInfoResult.Sensor.IsCommissioned)
                _flow.Fail(_localization.GetString("Error_SensorAlreadyAssigned"));
            else
                _flow.Next();
        }

        private bool IsCheckCriticalFirmwareUpdateRequired()
        {
            // The critical firmware check needs the backend, so it is skipped entirely when
            // offline.
            return _connectivity.IsNetworkAvailable();
        }

        /// <summary>
        /// Receives the current sensor snapshot and the backend info. If verification was skipped,
        /// that info is still the empty instance. The callback either advances or fails with the
        /// use case's message.
        /// </summary>
        private async void CheckCriticalFirmwareUpdate()
        {
            var parameters = new CheckCriticalFirmwareUpdateUseCase.Parameters
            {
                WithoutAsset = GetSensorInformation(),
                SensorInfoResult = _sensorInfoResult
            };

            await _checkCriticalFirmwareUpdateUseCase.ExecuteAsync(parameters, this);
        }

        void CheckCriticalFirmwareUpdateUseCase.ICallback.OnCheckCriticalFirmwareUpdateSuccess()
        {
            _flow.Next();
        }

        void CheckCriticalFirmwareUpdateUseCase.ICallback.OnCheckCriticalFirmwareUpdateFail(string errorMessage)
        {
            // OnFail shows this message only when it is a non-null string.
            _flow.Fail(errorMessage);
        }

        private bool IsAuthenticateSensorRequired()
        {
            // Support is decided by the authentication use case for the current sensor type key.
            return _authenticationUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        /// <summary>
        /// Every device job here gets AutoConnectionClose false and ShowPopups false. Progress and
        /// errors are shown by this class, and the jobs are ended through the Stop calls in
        /// Disconnect.
        /// </summary>
        private async void AuthenticateSensor()
        {
            await _popup.ShowProgressAsync(_localization.GetString("SmartSensorEvent_Booting"), true);

            var parameter = new AuthenticationUseCase.Parameter
            {
                WithoutAsset = GetSensorInformation(),
                AutoConnectionClose = false,
                ShowPopups = false
            };
            await _authenticationUseCase.ExecuteAsync(parameter, this);
        }

        void AuthenticationUseCase.ICallback.OnAuthenticationSuccess()
        {
            _flow.Next();
        }

        /// <summary>
        /// The wrongPasskey flag is not used, so every authentication failure gets the same retry
        /// dialog with the supplied message.
        /// </summary>
        void AuthenticationUseCase.ICallback.OnAuthenticationFail(bool wrongPasskey, string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_Booting", networkError: false, message);
        }

        void AuthenticationUseCase.ICallback.OnAidGenerated(string aid)
        {
            // The authentication id generated during sign-in is kept here. GetSensorInformation
            // passes it to every later device job, and it is part of the result.
            _sensorInfoResult.AuthenticationId = aid;
        }

        private bool IsReadFirmwareRequired()
        {
            // The firmware is read from the device only when the caller did not supply a version.
            return _parameters.Sensor.FirmwareVersion == null && _readFirmwareVersionUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        /// <summary>
        /// Runs only when the caller gave no version, so the guard keeps a known version from being
        /// overwritten.
        /// </summary>
        private async void ReadFirmware()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_ReadFirmware"), true);

            var parameter = new ReadFirmwareVersionUseCase.Parameter
            {
                WithoutAsset = GetSensorInformation(),
                AutoConnectionClose = false,
                ShowPopups = false
            };
            await _readFirmwareVersionUseCase.ExecuteAsync(parameter, this);
        }

        void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadSuccess(string firmwareVersion)
        {
            // The version read from the device is written back to the caller's sensor object.
            // GetFirmwareVersion then prefers it over every other source.
            _parameters.Sensor.FirmwareVersion = firmwareVersion;
            _flow.Next();
        }

        /// <summary>
        /// A read failure offers a retry instead of falling back to another version source.
        /// </summary>
        void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_ReadFirmware", networkError: false, message);
        }

        /// <summary>
        /// Always runs, even when the firmware read was skipped. GetFirmwareVersion falls back to
        /// the type default, so fwVersion is null only when every source, the default included, is
        /// null.
        /// </summary>
        private async void ValidateFirmwareVersion()
        {
            var sensorType = _parameters.Sensor.SensorTypeKey.SensorType;
            var fwVersion = GetFirmwareVersion();
            var fwDetail = await FirmwareRepositoryUtils.GetFirmwareDetailsAsync(sensorType, fwVersion);

            // An unknown version passes only when no version could be found at all. A known
            // version missing from the firmware repository fails the setup.
            if (fwDetail != null || fwVersion == null)
            {
                _flow.Next();
            }
            else
            {
                // The localized text gets the rejected version as its only format argument. For
                // example, a version absent from the repository produces that text with the
                // version filled in, and the flow fails with it.
                string message = string.Format(_localization.GetString("Error_FwNotSupported"), fwVersion);
                _flow.Fail(message);
            }
        }

        private async Task<bool> IsReadBatteryModeRequiredAsync()
        {
            // Support depends on the firmware version, which is why this runs after the firmware
            // read and validation.
            return await _readBatteryModeUseCase.IsSupportedAsync(_parameters.Sensor.SensorTypeKey, GetFirmwareVersion());
        }

        private async void ReadBatteryMode()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_ReadBatteryMode"), true);

            var parameter = new ReadBatteryModeUseCase.Parameter
            {
                WithoutAsset = GetSensorInformation(),
                AutoConnectionClose = false,
                ShowPopups = false
            };
            await _readBatteryModeUseCase.ExecuteAsync(parameter, this);
        }

        /// <summary>
        /// This is async void because the popup is awaited before Fail, so the flow fails only
        /// after that call completes.
        /// </summary>
        async void ReadBatteryModeUseCase.ICallback.OnBatteryModeReadSuccess(Domain.Sensors.Contracts.Jobs.ReadBatteryMode.Result result)
        {
            // A degraded or critical battery aborts commissioning. The failure carries no text
            // because the message popup has already been shown.
            if (result.BatteryMode == BatteryMode.Degraded1 || result.BatteryMode == BatteryMode.BatteryDrained)
            {
                await _popup.ShowMessageAsync(
                    _localization.GetString("Text_Degraded_Mode_Error"),
                    isRequired: false,
                    closedCallback: null);
                _flow.Fail(null);
                return;
            }

            // result was already dereferenced above, so the null-conditional here only guards the
            // feature.
            if (result?.BatteryModeFeature != null)
                _sensorFeatureRequests.Add(result.BatteryModeFeature);

            _flow.Next();
        }

        void ReadBatteryModeUseCase.ICallback.OnBatteryModeReadFail(string message)
        {
            // A read failure offers a retry with the use case's message, and the flow waits on the
            // dialog.
            ShowRetryDialog("Dialog_Title_Retry_Read_Battery_Mode", false, message);
        }

        private bool IsSetupDeviceRequired()
        {
            // Support is decided by the setup use case for the current sensor type key only.
            return _setupDeviceUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        private async void SetupDevice()
        {
            // Runs after the battery check, so a sensor rejected for its battery mode is never set
            // up.
            await _popup.ShowProgressAsync(_localization.GetString("Text_SetupDevice_Progress"), true);

            var parameter = new SetupDeviceUseCase.Parameter
            {
                WithoutAsset = GetSensorInformation(),
                AutoConnectionClose = false,
                ShowPopups = false
            };
            await _setupDeviceUseCase.ExecuteAsync(parameter, this);
        }

        void SetupDeviceUseCase.ICallback.OnSetupDeviceSuccess()
        {
            _flow.Next();
        }

        void SetupDeviceUseCase.ICallback.OnSetupDeviceFailed(string message, bool isCommissioned)
        {
            // A device that reports itself already commissioned cannot be fixed by retrying, so
            // this fails outright. Other setup errors offer a retry.
            if (isCommissioned)
                _flow.Fail(message);
            else
                ShowRetryDialog("Text_SetupDevice_Failed", networkError: false, message);
        }

        private async Task<bool> IsResetSensorSupportedAsync()
        {
            // Like the battery check, support depends on the firmware version resolved by
            // GetFirmwareVersion.
            return await _resetSensorForCommissioningUseCase.IsSupportedAsync(_parameters.Sensor.SensorTypeKey, GetFirmwareVersion());
        }

        /// <summary>
        /// Unlike the other device steps, this shows no new progress text before it starts.
        /// </summary>
        private async void ResetSensor()
        {
            var parameter = new ResetSensorForCommissioningUseCase.Parameters { SensorInfo = GetSensorInformation() };
            await _resetSensorForCommissioningUseCase.ExecuteAsync(parameter, this);
        }

        void ResetSensorForCommissioningUseCase.ICallback.OnResetSensorForCommissioningSuccess()
        {
            _isSensorReset = true;
            // After a reset the old authentication id is no longer valid. Clearing it makes later
            // jobs and the result carry none.
            _sensorInfoResult.AuthenticationId = null;
            _flow.Next();
        }

        void ResetSensorForCommissioningUseCase.ICallback.OnResetSensorForCommissioningFail(string message)
        {
            // A reset failure ends the flow with the use case's message and offers no retry.
            _flow.Fail(message);
        }

        /// <summary>
        /// Runs unconditionally after the optional reset, using the authentication id left after
        /// that reset.
        /// </summary>
        private async void ReadSensorValues()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_ReadingSensorValues"), true);

            // IsSensorReset tells the read whether this run reset the sensor.
            var parameter = new ReadSensorValuesUseCase.Parameter
            {
                WithoutAsset = GetSensorInformation(),
                AutoConnectionClose = false,
                ShowPopups = false,
                IsSensorReset = _isSensorReset
            };
            await _readSensorValuesUseCase.ExecuteAsync(parameter, this);
        }

        void ReadSensorValuesUseCase.ICallback.OnReadSensorValuesSuccess(Domain.Sensors.Contracts.Jobs.ReadSensorValues.Result result)
        {
            // A read with no feature data still counts as success and adds nothing.
            if (result.SensorFeatures != null)
                _sensorFeatureRequests.Add(result.SensorFeatures);

            _flow.Next();
        }

        void ReadSensorValuesUseCase.ICallback.OnReadSensorValuesFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_ReadingSensorValues", false, message);
        }

        #region WriteTime

        private bool IsWriteTimeRequired()
        {
            // Support is decided by the write time use case for the current sensor type key.
            return _writeTimeUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        /// <summary>
        /// Runs after the sensor values are read and before profile selection.
        /// </summary>
        private async void WriteTime()
        {
            await _popup.ShowProgressAsync(_localization.GetString("SmartSensorEvent_WriteTime"), true);

            var parameter = new WriteTimeUseCase.Parameter
            {
                WithoutAsset = GetSensorInformation(),
                AutoConnectionClose = false,
                ShowPopups = false
            };
            await _writeTimeUseCase.ExecuteAsync(parameter, this);
        }

        void WriteTimeUseCase.ICallback.OnWriteTimeSuccess()
        {
            _flow.Next();
        }

        void WriteTimeUseCase.ICallback.OnWriteTimeFail()
        {
            // The failure callback carries no message, so the dialog shows only its title.
            ShowRetryDialog("Dialog_Title_Retry_Write_Time", networkError: false);
        }

        #endregion WriteTime

        #region SelectConfigProfile

        private async Task<bool> IsConfigurationProfileRequiredAsync()
        {
            // Unlike the other checks, this uses the caller's firmware version directly rather
            // than GetFirmwareVersion, so it can be null here.
            return await _selectConfigProfileUseCase.IsSupportedAsync(_parameters.Sensor.SensorTypeKey, _parameters.Sensor.FirmwareVersion);
        }

        private async void SelectConfigurationProfile()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_SettingConfigProfile"), true);

            // Without an existing asset, AssetType falls back to 0.
            var parameter = new SelectConfigProfileUseCase.Parameter()
            {
                WithoutAsset = GetSensorInformation(),
                AssetType = _parameters.ExistingAsset?.AssetType ?? 0,
                ShowPopups = false
            };
            await _selectConfigProfileUseCase.ExecuteAsync(parameter, this);
        }

        /// <summary>
        /// Async void because the branch without a profile awaits the local repository before Next.
        /// The reboot flag and any channel feature are recorded whatever the profile result is. For
        /// example, with key (T, A) and a first profile of asset type B, the key becomes (T, B)
        /// before any later step runs.
        /// </summary>
        async void SelectConfigProfileUseCase.ICallback.OnSelectConfigProfileSuccess(List<ConfigurationProfile> configProfiles, SensorFeatureRequest channelConfigurationFeature, bool rebootRequired)
        {
            if (channelConfigurationFeature != null)
            {
                _sensorFeatureRequests.Add(channelConfigurationFeature);
            }
            // Read later by IsWaitingForRebootRequired, which runs as the very next step.
            _rebootRequired = rebootRequired;

            var sensorTypeKey = _parameters.Sensor.SensorTypeKey;
            if (configProfiles != null)
            {
                _selectedConfigProfiles = configProfiles;

                // FirstOrDefault returns null on an empty list, and the property access would then
                // throw. A non-null list is assumed to hold at least one profile.
                bool isSensorProfileChanged = sensorTypeKey.AssetType != configProfiles.FirstOrDefault().AssetTypeId;
                if (isSensorProfileChanged)
                {
                    // The sensor type key is switched to the asset type of the chosen profile.
                    // Every later step and the result then use the new key.
                    _parameters.Sensor.SensorTypeKey = SensorTypeKey.New(sensorTypeKey.SensorType, configProfiles.FirstOrDefault().AssetTypeId);
                }
            }
            else
            {
                // With no profile chosen, an existing real asset sets the asset type. The profiles
                // are then loaded locally for the resulting key.
                if (_parameters.ExistingAsset != null && _parameters.ExistingAsset.AssetType != AssetTypeId.Unknown)
                {
                    _parameters.Sensor.SensorTypeKey = SensorTypeKey.New(sensorTypeKey.SensorType, _parameters.ExistingAsset.AssetType);
                }
                // The profiles come from the local package drop store for the final key, so the
                // result and GetBackendNameplate see profiles even when none were selected.
                _selectedConfigProfiles = await _packageDropRepository.GetConfigurationProfilesAsync(_parameters.Sensor.SensorTypeKey);
            }

            _flow.Next();
        }

        void SelectConfigProfileUseCase.ICallback.OnSelectConfigProfileFail(string message, bool canceled)
        {
            // A user cancel ends the flow silently. Other failures offer a retry.
            if (canceled)
                _flow.Fail(null);
            else
                ShowRetryDialog("Dialog_Title_Retry_SettingConfigProfile", false, message);
        }

        #endregion SelectConfigProfile

        #region ScanAndConnectSensor

        /// <summary>
        /// This is set only by the profile selection. A reboot means the connection drops, so the
        /// sensor is scanned for again and reconnected, with up to 60 seconds allowed.
        /// </summary>
        private bool IsWaitingForRebootRequired()
        {
            return _rebootRequired;
        }

        /// <summary>
        /// Runs only after profile selection reported that a reboot is required.
        /// </summary>
        private async void WaitForRebooting()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_Rebooting"), true);

            var parameter = new ScanAndConnectSensorUseCase.Parameter
            {
                WithoutAsset = GetSensorInformation(),
                AutoConnectionClose = false,
                ShowPopups = false,
                ScanTimeout = TimeSpan.FromSeconds(60)
            };
            await _scanAndConnectSensorUseCase.ExecuteAsync(parameter, this);
        }

        void ScanAndConnectSensorUseCase.ICallback.OnConnectSuccess()
        {
            _flow.Next();
        }

        /// <summary>
        /// Uses the same retry title as an authentication failure and passes no message.
        /// </summary>
        void ScanAndConnectSensorUseCase.ICallback.OnConnectFail()
        {
            ShowRetryDialog("Dialog_Title_Retry_Booting", networkError: false);
        }

        #endregion ScanAndConnectSensor

        #region ReadNameplate

        private bool IsReadNameplateRequired()
        {
            // The skip flag wins over every other condition, so the nameplate in the result then
            // comes from the backend or is empty.
            if (_parameters.SkipReadingNameplate)
                return false;

            // The nameplate is read from the device only when the backend supplies none that
            // matches the current asset type.
            return GetBackendNameplate() == null && _readNameplateUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        /// <summary>
        /// Runs after any profile switch, so GetSensorInformation already carries the final sensor
        /// type key.
        /// </summary>
        private async void ReadNameplate()
        {
            await this._popup.ShowProgressAsync(_localization.GetString("Text_ReadNameplate"), true);

            ReadNameplateUseCase.Parameter parameter = new ReadNameplateUseCase.Parameter
            {
                WithoutAsset = GetSensorInformation(),
                AutoConnectionClose = false,
                ShowPopups = false,
                FirmwareVersion = GetFirmwareVersion()
            };
            await this._readNameplateUseCase.ExecuteAsync(parameter, this);
        }

        /// <summary>
        /// The result is stored as it arrives, including null, and the flow advances.
        /// </summary>
        void ReadNameplateUseCase.ICallback.OnReadNameplateFinish(Domain.Sensors.Contracts.Jobs.ReadNameplate.Result result)
        {
            _nameplateResult = result;

            _flow.Next();
        }

        /// <summary>
        /// Progress updates from the nameplate job are ignored, and the progress popup keeps its
        /// text.
        /// </summary>
        void ReadNameplateUseCase.ICallback.OnCommandProgress(string status)
        {
        }

        void ReadNameplateUseCase.ICallback.OnReadNameplateFail()
        {
            // The failure callback carries no message, so the dialog shows only its title.
            ShowRetryDialog("Dialog_Title_Retry_Read_Nameplate", false);
        }

        #endregion ReadNameplate

        #region ShockDetection

        private bool IsShockDetectionRequired()
        {
            // Support is decided by the shock detection use case for the current sensor type key.
            return _shockDetectionUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        /// <summary>
        /// Marked Optional in the flow and run after the nameplate step, using the firmware version
        /// resolved at this point.
        /// </summary>
        private async void ShockDetection()
        {
            await this._popup.ShowProgressAsync(_localization.GetString("SmartSensorEvent_TransportShockDetection"), true);

            ShockDetectionUseCase.Parameter parameter = new ShockDetectionUseCase.Parameter
            {
                WithoutAsset = GetSensorInformation(),
                FirmwareVersion = GetFirmwareVersion(),
                AutoConnectionClose = false,
                ShowPopups = false
            };
            await this._shockDetectionUseCase.ExecuteAsync(parameter, this);
        }

        /// <summary>
        /// There is only a result callback, and it always advances. A null result or feature adds
        /// nothing.
        /// </summary>
        void ShockDetectionUseCase.ICallback.OnShockDetectionResult(Domain.Sensors.Contracts.Jobs.ShockDetection.Result result)
        {
            if (result?.ShockDetectionFeature != null)
                _sensorFeatureRequests.Add(result.ShockDetectionFeature);

            _flow.Next();
        }

        #endregion

        #region SelfTest

        private bool IsSelfTestRequired()
        {
            // Support is decided by the self-test use case for the current sensor type key.
            return _selfTestUseCase.IsSupported(_parameters.Sensor.SensorTypeKey);
        }

        /// <summary>
        /// TriggerNewTest false asks for the self-test result without starting a new test.
        /// </summary>
        private async void SelfTest()
        {
            await this._popup.ShowProgressAsync(_localization.GetString("SmartSensorEvent_SelfTest"), true);

            SelfTestUseCase.Parameter parameter = new SelfTestUseCase.Parameter
            {
                WithoutAsset = GetSensorInformation(),
                FirmwareVersion = GetFirmwareVersion(),
                TriggerNewTest = false,
                AutoConnectionClose = false,
                ShowPopups = false
            };
            await this._selfTestUseCase.ExecuteAsync(parameter, this);
        }

        /// <summary>
        /// The isSupported flag is not used, and the step always advances.
        /// </summary>
        void SelfTestUseCase.ICallback.OnSelfTestResult(Domain.Sensors.Contracts.Jobs.SelfTest.Result result, bool isSupported)
        {
            if (result?.SelfTestFeature != null)
                _sensorFeatureRequests.Add(result.SelfTestFeature);

            _flow.Next();
        }

        #endregion

        /// <summary>
        /// This is also used as a flow step, so it calls Next. When Stop invokes it outside a
        /// running flow, that Next still reaches _flow, which must already exist.
        /// </summary>
        private void Disconnect()
        {
            // stop all use cases on this object.

            this._authenticationUseCase.Stop();
            this._readFirmwareVersionUseCase.Stop();
            this._resetSensorForCommissioningUseCase.Stop();
            this._readSensorValuesUseCase.Stop();
            this._writeTimeUseCase.Stop();
            this._selectConfigProfileUseCase.Stop();
            this._scanAndConnectSensorUseCase.Stop();
            this._readNameplateUseCase.Stop();
            this._shockDetectionUseCase.Stop();
            this._selfTestUseCase.Stop();

            // Stop calls this too, and so ExecuteAsync must have run first, since _flow and
            // _sensorFeatureRequests are created there.
            _flow.Next();
        }

        /// <summary>
        /// The result is built while the progress popup is still shown, because it awaits the plant
        /// lookup. The popup is then hidden before the caller is told.
        /// </summary>
        private async void OnSuccess()
        {
            var result = await BuildResultAsync();

            await _popup.HideProgressAsync();

            _callback?.OnSetupSensorForCommissioningSuccess(result);
        }

        /// <summary>
        /// Any non-string payload, null included, shows no message. This applies to the paths that
        /// already showed their own popup.
        /// </summary>
        private async void OnFail(object obj)
        {
            await _popup.HideProgressAsync();

            string errorMessage = obj as string;
            if (errorMessage != null)
                await _popup.ShowMessageAsync(errorMessage);

            _callback?.OnSetupSensorForCommissioningFail();
        }

        #endregion Task Steps

        /// <summary>
        /// Builds a new snapshot on each call, so every job sees the current key, authentication id
        /// and firmware version. For example, after a reset the later jobs get a null
        /// AuthenticationID.
        /// </summary>
        private SensorInformation GetSensorInformation()
        {
            return new SensorInformation
            {
                DeviceID = _parameters.Sensor.DeviceID,
                SensorTypeKey = _parameters.Sensor.SensorTypeKey,
                AuthenticationID = _sensorInfoResult.AuthenticationId,
                FirmwareVersion = GetFirmwareVersion()
            };
        }

        #region Helper functions

        /// <summary>
        /// Used both to decide whether the device nameplate read is needed and as the first choice
        /// of nameplate in the result.
        /// </summary>
        private NameplateData GetBackendNameplate()
        {
            var sensor = _sensorInfoResult.Sensor;
            // Backend nameplate data counts only when the registered sensor has asset properties.
            if (sensor == null || !(sensor.AssetProperties?.Any() == true))
                return null;

            // A profile chosen for another asset type makes the stored properties stale, so the
            // device nameplate is used instead.
            if (_selectedConfigProfiles != null && sensor.AssetTypeID != (int)_selectedConfigProfiles.FirstOrDefault().AssetTypeId)
                return null;

            // Builds the nameplate from the backend sensor's asset properties.
            return new NameplateData(sensor.AssetProperties);
        }

        /// <summary>
        /// Preference order is already prepared by the callers, so get the first available firmware version
        /// </summary>
        /// <returns></returns>
        private string GetFirmwareVersion()
        {
            var parametersFwVersion = _parameters.Sensor.FirmwareVersion;
            var nameplateJobFwVersion = _nameplateResult?.FirmwareVersion;
            var backendFirmwareVersion = _sensorInfoResult.Sensor?.FirmwareVersion;
            // The default comes from the sensor type alone, and it is computed on every call even
            // when an earlier source is set.
            var defaultFirmwareVersion = SensorDataUtils.GetDefaultFirmwareVersion(_parameters.Sensor.SensorTypeKey.SensorType);

            // Precedence runs from caller or device read, then nameplate job, then backend record,
            // then the type default. For example, with no caller version and a nameplate version
            // present, the backend version is ignored.
            var fwVersion = parametersFwVersion ?? nameplateJobFwVersion ?? backendFirmwareVersion ?? defaultFirmwareVersion;
            return fwVersion;
        }

        /// <summary>
        /// Scenario is always AddAsset. Nameplate precedence is backend, then device read, then an
        /// empty NameplateData, so the nameplate is never null.
        /// </summary>
        private async Task<CommissioningParameters> BuildResultAsync()
        {
            return new CommissioningParameters()
            {
                Scenario = CommissioningScenario.AddAsset,
                SensorTypeKey = _parameters.Sensor.SensorTypeKey,
                SensorIdentifier = _parameters.Sensor.DeviceID,
                Nameplate = GetBackendNameplate() ?? _nameplateResult?.Nameplate ?? new NameplateData(),
                FirmwareVersion = GetFirmwareVersion(),
                SensorFeatureRequests = _sensorFeatureRequests,
                AuthenticationID = _sensorInfoResult.AuthenticationId,
                ConfigurationProfiles = _selectedConfigProfiles,
                Asset = _parameters.ExistingAsset,
                Plant = await _plantRepository.GetPlantOfAssetAsync(_parameters.ExistingAsset),
                ResetSensor = _isSensorReset,
                SensorResponse = _sensorInfoResult.Sensor,
            };
        }

        /// <summary>
        /// titleKey is a localization key. The current sensor type key is read on each call, so a
        /// retry after a profile switch uses the new key.
        /// </summary>
        private void ShowRetryDialog(string titleKey, bool networkError, string errorMessage = null)
        {
            var sensorTypeKey = this._parameters.Sensor.SensorTypeKey;

            // The flow's retry dialog decides whether to rerun the current step or fail. The
            // step's callbacks then drive the flow again.
            _flow.ShowRetryDialog(_popup, _localization, titleKey, networkError, sensorTypeKey, errorMessage);
        }

        #endregion Helper functions
    }
}
