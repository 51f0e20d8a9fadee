/*
 * Replaces the sensor on an existing asset with a new sensor, carrying the old sensor's identity,
 * settings and feature values over to the new one and reporting the result to the caller.
 * ExecuteAsync resets the per-run state and builds a Flow of steps. Each step starts a
 * sub-use-case, with this object as its callback, or asks the user something. The callback or the
 * step itself then moves the flow on, fails it or offers a retry. The steps share fields filled in
 * order: VerifyReplacement sets _newSensorInfoResult, DownloadOldSensorNameplate sets _nameplate,
 * ReadSensorConfig sets _sensorConfig, ChooseSubscription sets _useOldSubscription, and most steps
 * add to _sensorFeatures and _warningList. UploadNewSensorFeatures and UploadSensorReplacement
 * send the collected data to the cloud, and the updated asset is stored locally. Disconnect runs
 * last even when the flow fails, and the final outcome reaches ICallback through OnSuccess or
 * OnFail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Extensions;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.Network;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Common.Utils.Network;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCommissioningSettings;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// The class implements the callback interface of every sub-use-case it starts, so results come
    /// back into its explicit interface methods below. All run state sits in instance fields that
    /// ExecuteAsync overwrites, so one instance drives one replacement at a time.
    /// </summary>
    public class ReplaceSensorUseCase : IUseCase<ReplaceSensorUseCase.Parameters, ReplaceSensorUseCase.ICallback>,
        ReadSensorConfigUseCase.ICallback,
        WriteNameplateUseCase.ICallback,
        LoadMeasurementsUseCase.ICallback,
        WriteSensorConfigUseCase.ICallback,
        SetPowerSavingUseCase.ICallback,
        ReadFirmwareVersionUseCase.ICallback,
        SetSynchronizationUseCase.ICallback,
        AddFeatureUseCase.ICallback, 
        GetSensorInfoUseCase.ICallback, 
        SetupSensorForCommissioningUseCase.ICallback, 
        WriteCommissioningSettingsUseCase.ICallback
    {
        /// <summary>
        /// Used only for the final replace-sensor call in UploadSensorReplacement.
        /// </summary>
        private readonly IApiInvoker _apiInvoker;
        /// <summary>
        /// Shows the progress popups, the out-of-range message, the subscription chooser and the
        /// retry dialogs.
        /// </summary>
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        /// <summary>
        /// Sub-use-cases run as flow steps. The ones started with AutoConnectionClose false are
        /// exactly the ones Disconnect stops, so the sensor connection stays open between steps
        /// until the end.
        /// </summary>
        private readonly SetupSensorForCommissioningUseCase _setupSensorForCommissioningUseCase;
        private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
        private readonly ReadFirmwareVersionUseCase _readFirmwareVersionUseCase;
        private readonly ReadSensorConfigUseCase _readSensorConfigUseCase;
        private readonly WriteNameplateUseCase _writeNameplateUseCase;
        private readonly SetPowerSavingUseCase _setPowerSavingUseCase;
        private readonly WriteSensorConfigUseCase _writeSensorConfigUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly SetSynchronizationUseCase _setSynchronizationUseCase;
        private readonly GetSensorInfoUseCase _getSensorInfoUseCase;
        private readonly WriteCommissioningSettingsUseCase _writeCommissioningSettingsUseCase;
        /// <summary>
        /// Receives the original asset, rewritten with the new sensor's values, once the cloud
        /// accepts the replacement.
        /// </summary>
        private readonly AssetRepository _assetRepo;
        /// <summary>
        /// Supplies the minimum firmware a new sensor must have to replace a given old sensor type
        /// and firmware.
        /// </summary>
        private readonly PackageDropRepository _packageDropRepo;
        /// <summary>
        /// Feature values gathered across steps, at most one per FeatureKey because
        /// AddSensorFeatures replaces matching keys; uploaded as one request in
        /// UploadNewSensorFeatures.
        /// </summary>
        private List<SensorFeatureValueRequest> _sensorFeatures;
        /// <summary>
        /// May be null, so OnSuccess and OnFail report the outcome only when a callback was given.
        /// </summary>
        private ICallback _callback;
        private Flow _flow;
        /// <summary>
        /// Stays null until DownloadOldSensorNameplate succeeds, and IsWriteNameplateRequired
        /// checks it.
        /// </summary>
        private NameplateData _nameplate;
        private Parameters _parameters;
        /// <summary>
        /// The new sensor's config as read from it. WriteSensorConfig edits this object in place
        /// before writing it back.
        /// </summary>
        private SensorConfigData _sensorConfig;
        /// <summary>
        /// Profiles returned by setup; their IDs go into the replace request, and a null list sends
        /// null IDs.
        /// </summary>
        private List<ConfigurationProfile> _newSensorConfigurationProfiles;
        /// <summary>
        /// Cloud info for the new sensor, set at the start of OnGetSensorInfoSuccess. Later steps
        /// and predicates read its Sensor property, so they rely on VerifyReplacement running
        /// first.
        /// </summary>
        private SensorInfoResult _newSensorInfoResult;
        /// <summary>
        /// Set by ChooseSubscription and sent as UpdateSubscription in the replace request.
        /// </summary>
        private bool _useOldSubscription;
        /// <summary>
        /// Collected during the run and turned into the text passed to OnReplaceSensorSuccess.
        /// </summary>
        private List<string> _warningList;

        /// <summary>
        /// OriginalAsset is cast to AssetSensorResponse throughout, so the instance passed must be
        /// of that type for those casts to succeed.
        /// </summary>
        public class Parameters
        {
            public AssetExtendedResponse OriginalAsset { get; set; }
            /// <summary>
            /// The sensor being installed. Several steps write to it during the run: firmware
            /// version, authentication ID.
            /// </summary>
            public SensorInformation NewSensor { get; set; }
        }

        /// <summary>
        /// The caller receives either the warning text, which is null when nothing needs attention,
        /// or an error string that may be null.
        /// </summary>
        public interface ICallback
        {
            void OnReplaceSensorSuccess(string warningMessage);

            void OnReplaceSensorError(string error);
        }

        /// <summary>
        /// Only stores its dependencies; no work starts until ExecuteAsync.
        /// </summary>
        public ReplaceSensorUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization,
            SetupSensorForCommissioningUseCase setupSensorForCommissioningUseCase,
            ReadFirmwareVersionUseCase readFirmwareVersionUseCase,
            LoadMeasurementsUseCase loadMeasurementsUseCase,
            WriteNameplateUseCase writeNameplateUseCase, SetPowerSavingUseCase setPowerSavingUseCase,
            WriteSensorConfigUseCase writeSensorConfigUseCase, ReadSensorConfigUseCase readSensorConfigUseCase,
            AddFeatureUseCase addFeatureUseCase, SetSynchronizationUseCase setSynchronizationUseCase,
            GetSensorInfoUseCase getSensorInfoUseCase, WriteCommissioningSettingsUseCase writeCommissioningSettingsUseCase,
            AssetRepository assetRepository, PackageDropRepository packageDropRepo)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _setupSensorForCommissioningUseCase = setupSensorForCommissioningUseCase;
            _readFirmwareVersionUseCase = readFirmwareVersionUseCase;
            _loadMeasurementsUseCase = loadMeasurementsUseCase;
            _writeNameplateUseCase = writeNameplateUseCase;
            _setPowerSavingUseCase = setPowerSavingUseCase;
            _writeSensorConfigUseCase = writeSensorConfigUseCase;
            _readSensorConfigUseCase = readSensorConfigUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _setSynchronizationUseCase = setSynchronizationUseCase;
            _getSensorInfoUseCase = getSensorInfoUseCase;
            _writeCommissioningSettingsUseCase = writeCommissioningSettingsUseCase;
            _assetRepo = assetRepository;
            _packageDropRepo = packageDropRepo;
        }

        /// <summary>
        /// Returns an already completed task once the flow has started. The real outcome arrives
        /// later through the callback. Although both arguments default to null, the steps
        /// dereference _parameters, so parameters must be given.
        /// </summary>
        public Task ExecuteAsync(Parameters parameters = null, ICallback callback = null)
        {
            //Set initial values
            _parameters = parameters;
            _callback = callback;
            // Fresh lists for every run so features and warnings from an earlier run on this
            // instance do not carry over.
            _sensorFeatures = new List<SensorFeatureValueRequest>();
            _warningList = new List<string>();

            // Steps run in this order; each step or its callback must call Next, Fail or show a
            // retry dialog, otherwise the flow stalls.
            _flow = Flow.CreateFlow(
                //Indentation disabled intentionally
                FlowTask.New(ReadFirmwareVersion).ExecuteIf(IsReadFirmwareVersionRequired),
                FlowTask.New(VerifyReplacement),
                FlowTask.New(DownloadOldSensorNameplate),
                FlowTask.New(SetupSensorForCommissioning),
                FlowTask.New(LoadOldSensorMeasurements).ExecuteIf(IsLoadOldSensorMeasurementsRequired).Optional(),
                FlowTask.New(ShowMeasurementsWillBeLostPopup).ExecuteIf(IsShowMeasurementsWillBeLostPopupRequired),
                FlowTask.New(WriteNameplate).ExecuteIf(IsWriteNameplateRequired),
                FlowTask.New(WriteCommissioningSettings).ExecuteIf(IsWriteCommissioningSettingsRequiredAsync),
                FlowTask.New(SetPowerSaving).ExecuteIf(IsSetPowerSavingRequiredAsync),
                FlowTask.New(ReadSensorConfig).ExecuteIf(IsReadSensorConfigRequiredAsync),
                FlowTask.New(WriteSensorConfig).ExecuteIf(IsWriteSensorConfigRequiredAsync),
                FlowTask.New(SetSynchronization),
                FlowTask.New(AddRunningStateCalibrationFeature).ExecuteIf(IsAddRunningStateCalibrationFeatureRequiredAsync),
                FlowTask.New(ChooseSubscription),
                FlowTask.New(UploadNewSensorFeatures),
                FlowTask.New(UploadSensorReplacement),
                //Indentation disabled intentionally
                FlowTask.New(Disconnect).RunEvenIfFlowFails()
            );

            // The Flow calls OnSuccess after the steps complete and OnFail with the value a step
            // passed to Fail.
            _flow.Start(OnSuccess, OnFail);
            // The returned task does not wait for the steps, because they are async void methods
            // that signal completion only through the flow.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Reuses Disconnect, so stopping also stops every connection-holding sub-use-case and
        /// moves the flow on.
        /// </summary>
        public void Stop()
        {
            Disconnect();
        }

        /// <summary>
        /// Talks to the new sensor directly (WithoutAsset) and keeps the connection open for the
        /// following steps; the result arrives in OnFirmwareVersionReadSuccess or
        /// OnFirmwareVersionReadFail.
        /// </summary>
        private async void ReadFirmwareVersion()
        {
            // The progress popup is awaited before starting work so it shows while the sensor
            // boots and the version is read.
            await _popup.ShowProgressAsync(_localization.GetString("SmartSensorEvent_Booting"), true);
            await _readFirmwareVersionUseCase.ExecuteAsync(
                new ReadFirmwareVersionUseCase.Parameter
                {
                    WithoutAsset = _parameters.NewSensor,
                    AutoConnectionClose = false,
                    ShowPopups = false
                },
                this);
        }

        /// <summary>
        /// The step is skipped for sensor types this use case does not support; the firmware
        /// version then comes only from the cloud lookup, as VerifyFirmwareVersionAsync's fallback
        /// shows.
        /// </summary>
        private bool IsReadFirmwareVersionRequired()
        {
            return _readFirmwareVersionUseCase.IsSupported(_parameters.NewSensor.SensorTypeKey);
        }

        #region ReadFWV:ReadFirmwareVersionUseCase.ICallback implementation

        void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadSuccess(string firmwareVersion)
        {
            // A null version leaves any firmware version already on the new sensor unchanged.
            if (firmwareVersion != null) _parameters.NewSensor.FirmwareVersion = firmwareVersion;
            _flow.Next();
        }

        /// <summary>
        /// Offers the user a retry of the booting step with the reader's message.
        /// </summary>
        void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_Booting", message: message);
        }

        #endregion

        /// <summary>
        /// Looks up the new sensor in the cloud by its device ID and type; the answer comes to
        /// OnGetSensorInfoSuccess or OnGetSensorInfoFail.
        /// </summary>
        private async void VerifyReplacement()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_VerifyReplacement"), true);
            await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters
            {
                SensorId = _parameters.NewSensor.DeviceID,
                SensorType = _parameters.NewSensor.SensorTypeKey.SensorType
            }, this);
        }

        #region VerifyReplacement:GetSensorInfoUseCase.ICallback

        /// <summary>
        /// Declared async because two of the checks query firmware data. The flow waits until this
        /// method calls Next or Fail.
        /// </summary>
        async void GetSensorInfoUseCase.ICallback.OnGetSensorInfoSuccess(SensorInfoResult result)
        {
            _newSensorInfoResult = result;

            // The checks run in order and the first failing one decides the error shown; the
            // authentication ID is copied only when all pass.
            if (!_newSensorInfoResult.IsRegistered)
            {
                _flow.Fail(_localization.GetString("Error_SensorNotFound"));
            }
            else if (_newSensorInfoResult.Sensor.IsCommissioned)
            {
                _flow.Fail(_localization.GetString("Error_SensorAlreadyAssigned"));
            }
            else if (!await VerifyFirmwareVersionAsync())
            {
                _flow.Fail(_localization.GetString("Error_OldFirmware"));
            }
            else if (!await VerifyTargetProfileEnabledAsync())
            {
                _flow.Fail(_localization.GetString("Error_ConfigProfileNotSupported"));
            }
            else
            {
                _parameters.NewSensor.AuthenticationID = result.AuthenticationId;
                _flow.Next();
            }
        }

        /// <summary>
        /// Treated as a network error, so the retry dialog is shown in its network form with the
        /// API message.
        /// </summary>
        void GetSensorInfoUseCase.ICallback.OnGetSensorInfoFail(ApiError error)
        {
            ShowRetryDialog("Dialog_Title_Retry_Verify_Replacement", true, error.Message);
        }

        /// <summary>
        /// Decides whether the new sensor's firmware is acceptable for replacing the old sensor,
        /// using a minimum from the package data when one exists.
        /// </summary>
        private async Task<bool> VerifyFirmwareVersionAsync()
        {
            var newSensorType = _parameters.NewSensor.SensorTypeKey.SensorType;
            // The firmware read over the connection takes precedence; the cloud value is used only
            // when the read step was skipped or returned null.
            var newSensorFw = _parameters.NewSensor.FirmwareVersion ?? _newSensorInfoResult.Sensor.FirmwareVersion;

            // Old sensor type and firmware come from the asset as it stands before the swap.
            var oldSensorType = ((AssetSensorResponse)_parameters.OriginalAsset).SensorType;
            var oldSensorFw = ((AssetSensorResponse)_parameters.OriginalAsset).FirmwareVersion;

            // Looked up for the exact combination of old type, old firmware and new type.
            var minSupportedFw = await _packageDropRepo.GetMinSupportedReplaceFwVersionAsync(oldSensorType, oldSensorFw, newSensorType);

            // With no minimum supported firmware defined for this old/new pair, a cross-type
            // replacement is rejected outright; a same-type replacement then falls back to
            // requiring the new firmware to be at least the old sensor's firmware.
            if (minSupportedFw == null && newSensorType != oldSensorType)
                return false;

            // Example: old and new of the same type, no minimum found, old firmware 2.3 and new
            // 2.1 gives false and the flow fails with the old-firmware error.
            return FirmwareUtils.IsFwNewerOrEquals(newSensorFw, minSupportedFw ?? oldSensorFw, newSensorType);
        }

        /// <summary>
        /// Confirms that the new sensor's firmware offers every configuration profile the old asset
        /// uses, so the profiles can be kept after the swap.
        /// </summary>
        private async Task<bool> VerifyTargetProfileEnabledAsync()
        {
            var oldConfigProfiles = ((AssetSensorResponse)_parameters.OriginalAsset).ConfigurationProfiles;
            // An old asset without any configuration profiles has nothing to check, so this
            // returns true for such a replacement.
            if (oldConfigProfiles?.Any() == true)
            {
                // Uses the same firmware fallback as VerifyFirmwareVersionAsync: the version read
                // from the sensor first, then the cloud value.
                var supportedNewConfigProfiles = await FirmwareRepositoryUtils.GetSupportedConfigProfilesAsync(
                    _parameters.NewSensor.FirmwareVersion ?? _newSensorInfoResult.Sensor.FirmwareVersion,
                    _parameters.NewSensor.SensorTypeKey.SensorType);

                // Every old profile must match a supported new profile by name; a null supported
                // list counts as no match.
                return oldConfigProfiles?.All(p => supportedNewConfigProfiles?.Any(x => x.ConfigurationProfileName == p.ConfigurationProfileName) == true) == true;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Calls the info use case without a callback and uses its returned result instead, looking
        /// up the old sensor's record to get its nameplate properties.
        /// </summary>
        private async void DownloadOldSensorNameplate()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_DownloadNameplate"), true);
            var result = await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters
            {
                SensorId = ((AssetSensorResponse)_parameters.OriginalAsset).DeviceID,
                SensorType = ((AssetSensorResponse)_parameters.OriginalAsset).SensorType
            }, null);

            // A missing sensor in the result is treated as a download failure, offering a retry
            // with any API error message.
            if (result.Sensor != null)
            {
                // The nameplate is built from the old sensor's asset properties so WriteNameplate
                // can copy it onto the new sensor.
                _nameplate = new NameplateData(result.Sensor.AssetProperties);
                _flow.Next();
            }
            else
            {
                ShowRetryDialog("Dialog_Title_Retry_Download_Nameplate", true, result.Error?.Message);
            }
        }

        #region SetupSensorForCommissioning:SetupSensorForCommissioningUseCase.ICallback

        /// <summary>
        /// SkipReadingNameplate is set because the nameplate comes from the old sensor's cloud
        /// record rather than from the new device.
        /// </summary>
        private async void SetupSensorForCommissioning()
        {
            await _setupSensorForCommissioningUseCase.ExecuteAsync(new SetupSensorForCommissioningUseCase.Parameters
            {
                Sensor = _parameters.NewSensor,
                ExistingAsset = _parameters.OriginalAsset,
                SensorInfoResult = _newSensorInfoResult,
                SkipReadingNameplate = true
            }, this);
        }

        /// <summary>
        /// Also keeps the configuration profiles, which later supply the profile IDs in the replace
        /// request.
        /// </summary>
        void SetupSensorForCommissioningUseCase.ICallback.OnSetupSensorForCommissioningSuccess(CommissioningParameters result)
        {
            // Features gathered here are merged with later steps' features by key, so a later
            // step's value for the same key replaces this one.
            AddSensorFeatures(result?.SensorFeatureRequests?.SelectMany(p => p.Features));
            _newSensorConfigurationProfiles = result?.ConfigurationProfiles;
            _flow.Next();
        }

        /// <summary>
        /// Fails with no message, so OnFail passes null to OnReplaceSensorError.
        /// </summary>
        void SetupSensorForCommissioningUseCase.ICallback.OnSetupSensorForCommissioningFail()
        {
            _flow.Fail(null);
        }

        #endregion

        #region LoadOldSensorMeasurements:LoadMeasurementsUseCase.ICallback

        /// <summary>
        /// Reads measurements from the old sensor. Unlike the other device steps, it closes its
        /// connection automatically, and it restores the old nameplate on that sensor.
        /// </summary>
        private async void LoadOldSensorMeasurements()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_LoadingMeasurements"), true);
            await _loadMeasurementsUseCase.ExecuteAsync(
                new LoadMeasurementsUseCase.Parameter
                {
                    Asset = _parameters.OriginalAsset,
                    SelfTestRequest = false,
                    AutoConnectionClose = true,
                    MeasurementOnDemand = false,
                    NameplateToBeRestored = new NameplateData(((AssetSensorResponse)_parameters.OriginalAsset).AssetProperties),
                    ApplyConnectionImprovementConfig = false,
                    ShowPopups = false
                },
                this);
        }

        private bool IsLoadOldSensorMeasurementsRequired()
        {
            // Measurements are loaded from the old sensor only when it is not marked out of range.
            return _parameters.OriginalAsset.SensorRange != SensorRange.OutOfRange;
        }

        /// <summary>
        /// The loaded measurements are not used here; a successful load only lets the flow
        /// continue.
        /// </summary>
        void LoadMeasurementsUseCase.ICallback.OnMeasurementsSuccess(Sensors.Contracts.Jobs.LoadMeasurements.Result result)
        {
            _flow.Next();
        }

        void LoadMeasurementsUseCase.ICallback.OnMeasurementsFail(string message)
        {
            // A failed load offers a retry; the step is also marked Optional in the flow.
            ShowRetryDialog("Dialog_Title_Load_Measurements", message: message);
        }

        #endregion

        /// <summary>
        /// Warns that data will be lost. Continue moves on, and Cancel fails the flow with the
        /// dialog title as the error text.
        /// </summary>
        private async void ShowMeasurementsWillBeLostPopup()
        {
            await _popup.ShowMessageAsync(
                _localization.GetString("Title_OldSensorNotInRange"),
                _localization.GetString("Text_ReplaceSensorNotInRange"),
                _localization.GetString("Button_Cancel"),
                _localization.GetString("Button_Continue"),
                dialogResult =>
                {
                    // Second is the Continue button; Cancel fails the whole flow.
                    if (dialogResult == DialogResult.Second)
                        _flow.Next();
                    else
                        _flow.Fail(_localization.GetString("Title_OldSensorNotInRange"));
                },
                false,
                true
            );
        }

        private bool IsShowMeasurementsWillBeLostPopupRequired()
        {
            var currentTime = DateTime.UtcNow;
            // Without an interval feature on the old sensor this is 60 minutes, so the warning
            // appears when the last measurement is older than one hour.
            var measurementInterval = GetSensorMeasurementInterval();
            // The popup is only relevant when measurements could not be loaded because the old
            // sensor is out of range and its last measurement is older than one interval.
            return !IsLoadOldSensorMeasurementsRequired() && currentTime - ((AssetSensorResponse)_parameters.OriginalAsset).LastMeasurementTimeStamp > measurementInterval;
        }

        #region WriteNameplate:WriteNameplateUseCase.ICallback

        /// <summary>
        /// Writes the old sensor's nameplate to the new sensor and keeps the connection open.
        /// </summary>
        private async void WriteNameplate()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_WriteNameplate"), true);
            await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
            {
                WithoutAsset = _parameters.NewSensor,
                Nameplate = _nameplate,
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        private bool IsWriteNameplateRequired()
        {
            // Skipped when no nameplate was downloaded or the new sensor type cannot take one.
            return _nameplate != null && _writeNameplateUseCase.IsSupported(_parameters.NewSensor.SensorTypeKey);
        }

        /// <summary>
        /// The returned sensor identifier is not needed; success just advances the flow.
        /// </summary>
        void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess(string sensorIdentifier)
        {
            _flow.Next();
        }

        void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_Write_Nameplate", message: message);
        }

        #endregion

        #region WriteCommissioningSettingsUsecase.ICallback

        /// <summary>
        /// The data source combines the old asset and the new sensor's cloud properties, so
        /// settings from the old asset are written to the new device.
        /// </summary>
        private async void WriteCommissioningSettings()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_WritingCommissioningSettings"), true);
            await _writeCommissioningSettingsUseCase.ExecuteAsync(new WriteCommissioningSettingsUseCase.Parameter
            {
                WithoutAsset = _parameters.NewSensor,
                SettingsDataSource = new Sensors.Contracts.Jobs.WriteCommissioningSettings.Parameter.DataSource
                {
                    Asset = _parameters.OriginalAsset,
                    SensorProperties = _newSensorInfoResult.Sensor.Properties
                },
                AutoConnectionClose = false,
                ShowPopups = false
            }, this);
        }

        /// <summary>
        /// Evaluated when the flow reaches this step, after VerifyReplacement has filled
        /// _newSensorInfoResult. It builds the same data source the write step uses.
        /// </summary>
        private async Task<bool> IsWriteCommissioningSettingsRequiredAsync()
        {
            return await _writeCommissioningSettingsUseCase.IsSupportedAsync(_parameters.NewSensor.SensorTypeKey,
                _parameters.NewSensor.FirmwareVersion, new Sensors.Contracts.Jobs.WriteCommissioningSettings.Parameter.DataSource
                {
                    Asset = _parameters.OriginalAsset,
                    SensorProperties = _newSensorInfoResult.Sensor.Properties
                }, isFeatureValueIgnored: true);
        }

        /// <summary>
        /// The feature values the write produces are merged into the upload list by key.
        /// </summary>
        void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsSuccess(Sensors.Contracts.Jobs.WriteCommissioningSettings.Result result)
        {
            AddSensorFeatures(result.FeatureRequest.Features);
            _flow.Next();
        }

        void WriteCommissioningSettingsUseCase.ICallback.OnWriteCommissioningSettingsFail(string error)
        {
            ShowRetryDialog("Dialog_Title_Retry_WritingCommissioningSettings", message: error);
        }

        #endregion

        /// <summary>
        /// Applies the old asset's power-saving configuration to the new sensor without asking the
        /// user.
        /// </summary>
        private async void SetPowerSaving()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_SetPowerSaving"), true);
            var powerSavingConfig = _parameters.OriginalAsset.GetPowerSavingConfiguration();
            await _setPowerSavingUseCase.ExecuteAsync(new SetPowerSavingUseCase.Parameter
            {
                RequestValuesFromUser = false,
                WithoutAsset = _parameters.NewSensor,
                UtcOffset = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds,
                PowerSavingConfig = powerSavingConfig,
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        /// <summary>
        /// Both the use case's support for the sensor type and the PowerSavingMode feature for the
        /// new sensor's type and firmware must hold; the feature check is awaited only when the
        /// first is true.
        /// </summary>
        private async Task<bool> IsSetPowerSavingRequiredAsync()
        {
            return _setPowerSavingUseCase.IsSupported(_parameters.NewSensor.SensorTypeKey) && await HasSensorFeatureAsync("PowerSavingMode");
        }

        /// <summary>
        /// A null feature request adds nothing to the upload list.
        /// </summary>
        void SetPowerSavingUseCase.ICallback.OnPowerSavingSuccess(SensorFeatureRequest powerSavingFeature)
        {
            AddSensorFeatures(powerSavingFeature?.Features);
            _flow.Next();
        }

        void SetPowerSavingUseCase.ICallback.OnPowerSavingFail()
        {
            ShowRetryDialog("Dialog_Title_Retry_Set_PowerSaving");
        }

        #region - ReadConfig:ReadSensorConfigUseCase.ICallback implementation

        /// <summary>
        /// Reads the new sensor's current config so WriteSensorConfig can adjust and write it back.
        /// </summary>
        private async void ReadSensorConfig()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_ReadConfig"), true);
            await _readSensorConfigUseCase.ExecuteAsync(
                new ReadSensorConfigUseCase.Parameter
                {
                    WithoutAsset = _parameters.NewSensor,
                    ShowPopups = false,
                    AutoConnectionClose = false
                },
                this);
        }

        private async Task<bool> IsReadSensorConfigRequiredAsync()
        {
            return await _readSensorConfigUseCase.IsSupportedAsync(_parameters.NewSensor.SensorTypeKey, _parameters.NewSensor.FirmwareVersion);
        }

        /// <summary>
        /// A null result leaves _sensorConfig null, which makes IsWriteSensorConfigRequiredAsync
        /// skip the write step.
        /// </summary>
        void ReadSensorConfigUseCase.ICallback.OnReadConfigSuccess(Sensors.Contracts.Jobs.ReadConfig.Result result)
        {
            _sensorConfig = result?.SensorConfig;
            _flow.Next();
        }

        void ReadSensorConfigUseCase.ICallback.OnReadConfigFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_Read_Config", message: message);
        }

        /// <summary>
        /// Progress reports from the sensor commands are ignored.
        /// </summary>
        public void OnCommandProgress(string status)
        {
        }

        #endregion

        #region - WriteConfig:WriteSensorConfigUseCase.ICallback implementation

        /// <summary>
        /// Overwrites selected fields of the read config with the old asset's values, then writes
        /// the whole config to the new sensor.
        /// </summary>
        private async void WriteSensorConfig()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_WriteConfig"), true);
            // The old sensor's interval is carried over in place of the one read from the new
            // sensor.
            _sensorConfig.MeasurementInterval = GetSensorMeasurementInterval();
            // The range is overwritten only when the new sensor reports one, so sensors without a
            // range keep it unset.
            if (_sensorConfig.Range.HasValue) _sensorConfig.Range = _parameters.OriginalAsset.GetAccelerometerRange();
            // The tri-axis raw-data setting is copied from the old asset only when the new
            // sensor's type and firmware have that feature.
            if (await HasSensorFeatureAsync("3AxisVibrationRawData")) _sensorConfig.IsTriAxisRawDataReadEnabled = GetIsTriAxisRawDataReadEnabled();
            await _writeSensorConfigUseCase.ExecuteAsync(
                new WriteSensorConfigUseCase.Parameter
                {
                    WithoutAsset = _parameters.NewSensor,
                    SensorConfig = _sensorConfig,
                    ShowPopups = false,
                    AutoConnectionClose = false
                },
                this);
        }

        private async Task<bool> IsWriteSensorConfigRequiredAsync()
        {
            // Skipped when no config was read, because the write edits the read config in place.
            return _sensorConfig != null && await _writeSensorConfigUseCase.IsSupportedAsync(_parameters.NewSensor.SensorTypeKey, _parameters.NewSensor.FirmwareVersion);
        }

        /// <summary>
        /// The feature values produced by the config write are added to the upload list.
        /// </summary>
        void WriteSensorConfigUseCase.ICallback.OnWriteConfigSuccess(SensorFeatureRequest configFeature)
        {
            AddSensorFeatures(configFeature?.Features);
            _flow.Next();
        }

        void WriteSensorConfigUseCase.ICallback.OnWriteConfigFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_Write_SensorConfig", message: message);
        }

        #endregion

        #region SetSynchronization:SetSynchronizationUseCase.ICallback

        /// <summary>
        /// Either starts the synchronization write or records a warning, then advances the flow
        /// itself in every branch except the one handed to ExecuteSetSynchronizationUseCase.
        /// </summary>
        private async void SetSynchronization()
        {
            // A master identifier takes priority over the slave flag; only a same-type replacement
            // with support rewrites sync, every other case just adds a warning.
            if (HasMasterSensor())
            {
                if (IsAdvancedReplacement())
                {
                    // With a master sensor but a different new sensor type, sync is not written
                    // and the user is told to set it up.
                    AddWarning(_localization.GetString("ReplaceSensorWarning_SynchronizeSpeedPump"));
                }
                else if (await IsSetSynchronizationRequiredAsync())
                {
                    // The success or failure callback advances the flow, so returning here avoids
                    // calling Next twice.
                    ExecuteSetSynchronizationUseCase();
                    return;
                }
            }
            else if (HasSlaveSensor())
            {
                // An old sensor with speed sync enabled but no master identifier gets only a
                // warning.
                AddWarning(_localization.GetString("ReplaceSensorWarning_SynchronizeSpeed"));
            }

            _flow.Next();
        }

        /// <summary>
        /// Enables sync on the new sensor with the master identifier and MAC taken from the old
        /// asset's features; either may be null when the feature is missing.
        /// </summary>
        private async void ExecuteSetSynchronizationUseCase()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_EnableSpeedSync"), true);
            await _setSynchronizationUseCase.ExecuteAsync(new SetSynchronizationUseCase.Parameter
            {
                WithoutAsset = _parameters.NewSensor,
                Enable = true,
                MasterSensorIdentifier = _parameters.OriginalAsset.GetFeature("MasterMotorSensorIdentifier")?.FeatureValue?.ToString(),
                MasterSensorMAC = _parameters.OriginalAsset.GetFeature("MasterMotorMAC")?.FeatureValue?.ToString(),
                AutoConnectionClose = false,
                ShowPopups = false
            }, this);
        }

        private async Task<bool> IsSetSynchronizationRequiredAsync()
        {
            return await _setSynchronizationUseCase.IsSupportedAsync(_parameters.NewSensor.SensorTypeKey, _parameters.NewSensor.FirmwareVersion);
        }

        /// <summary>
        /// Success adds the synchronization feature values to the upload list and advances the
        /// flow.
        /// </summary>
        void SetSynchronizationUseCase.ICallback.OnSetSynchronizationSuccess(SensorFeatureRequest synchronizationFeature)
        {
            AddSensorFeatures(synchronizationFeature?.Features);
            _flow.Next();
        }

        void SetSynchronizationUseCase.ICallback.OnSetSynchronizationFail(string message)
        {
            ShowRetryDialog("Dialog_Title_Retry_Enable_SpeedSync", message: message);
        }

        /// <summary>
        /// True only for a non-empty master identifier; a missing feature or null value gives
        /// false.
        /// </summary>
        private bool HasMasterSensor()
        {
            var masterSensorIdentifier = _parameters.OriginalAsset.GetFeature("MasterMotorSensorIdentifier")?.FeatureValue?.ToString();
            return !string.IsNullOrEmpty(masterSensorIdentifier);
        }

        private bool HasSlaveSensor()
        {
            var enableSpeedSync = _parameters.OriginalAsset.GetFeature("EnableSpeedSync")?.FeatureValue?.ToString();
            // A missing feature yields a null string here, which ParseBoolean receives as is.
            return enableSpeedSync.ParseBoolean();
        }

        #endregion

        private void AddRunningStateCalibrationFeature()
        {
            // The old sensor's calibration features are restamped with the current time before
            // being uploaded for the new sensor.
            var features = _parameters.OriginalAsset.Sensor.Features.Where(p => p.FeatureKey.Equals("RunningStateCalibration"));
            features.Foreach(p => p.TimeStamp = DateTime.UtcNow);
            AddSensorFeatures(features);
            _flow.Next();
        }

        /// <summary>
        /// The step runs only when the new sensor's type and firmware have the
        /// RunningStateCalibration feature.
        /// </summary>
        private async Task<bool> IsAddRunningStateCalibrationFeatureRequiredAsync()
        {
            return await HasSensorFeatureAsync("RunningStateCalibration");
        }

        private async void ChooseSubscription()
        {
            // A basic old subscription is never kept; a basic new one makes the old one kept; only
            // when neither is basic is the user asked.
            if (((AssetSensorResponse)_parameters.OriginalAsset).Sensor.Subscription.IsBasicSubscription)
            {
                _useOldSubscription = false;
                _flow.Next();
            }
            else if (_newSensorInfoResult.Sensor.Subscription.IsBasicSubscription)
            {
                _useOldSubscription = true;
                _flow.Next();
            }
            else
            {
                await _popup.ShowChooseSubscriptionAsync(
                    ((AssetSensorResponse)_parameters.OriginalAsset).Sensor.Subscription,
                    _newSensorInfoResult.Sensor.Subscription,
                    (result, useOldSubscription) =>
                    {
                        // Only the user's choice of subscription is used; the first callback
                        // argument is ignored.
                        _useOldSubscription = useOldSubscription;
                        _flow.Next();
                    });
            }
        }

        /// <summary>
        /// Sends every collected feature value in one request, or moves on immediately when none
        /// were collected.
        /// </summary>
        private async void UploadNewSensorFeatures()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_Uploading"), true);
            // With nothing collected the upload is skipped and the flow moves on.
            if (_sensorFeatures.Any())
            {
                await _addFeatureUseCase.ExecuteAsync(
                    new AddFeatureUseCase.Parameters
                    {
                        WithoutAsset = _parameters.NewSensor,
                        FeatureRequest = new SensorFeatureRequest
                        {
                            UniqueId = _parameters.OriginalAsset.UniqueID,
                            SensorIdentifier = _parameters.NewSensor.DeviceID,
                            Features = _sensorFeatures.ToList()
                        }
                    },
                    this);
            }
            else
            {
                _flow.Next();
            }
        }

        /// <summary>
        /// The echoed feature list is not used; success only advances the flow.
        /// </summary>
        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            _flow.Next();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            ShowRetryDialog("Dialog_Title_Retry_Upload_New_Sensor_Features", true, error.Message);
        }

        /// <summary>
        /// Builds the replace request from the new sensor and from state earlier steps set, so it
        /// must run after ChooseSubscription and setup.
        /// </summary>
        private async void UploadSensorReplacement()
        {
            await _popup.ShowProgressAsync(_localization.GetString("Text_Uploading"), true);

            var replaceRequest = new SensorReplaceRequest
            {
                SensorIdentifier = _parameters.NewSensor.DeviceID,
                SensorTypeId = (int)_parameters.NewSensor.SensorTypeKey.SensorType,
                UpdateSubscription = _useOldSubscription,
                FirmwareVersion = _parameters.NewSensor.FirmwareVersion,
                ConfigurationProfileIDs = _newSensorConfigurationProfiles?.Select(p => p.ConfigurationProfileId).ToList()
            };

            // Failure offers a network retry with the API message; success records warnings, saves
            // the asset and advances.
            await _apiInvoker.InvokeAsync(AssetApi.ReplaceSensor(_parameters.OriginalAsset.AssetID, replaceRequest)
                .OnSuccess(async (AssetExtendedResponse updatedAsset) =>
                {
                    // Warnings are added only after the cloud accepts the swap, so they appear
                    // only on success.
                    if (IsAdvancedReplacement()) AddWarning(_localization.GetString("ReplaceSensorWarning_AdvancedReplacement"));
                    // A warning is also added whenever the new sensor's type key is
                    // SensorTypeKey.SmartSensor.
                    if (_parameters.NewSensor.SensorTypeKey.Equals(SensorTypeKey.SmartSensor)) AddWarning(_localization.GetString("ReplaceSensorWarning_DirectionCalibration"));
                    // Awaited before Next so the local asset is updated before the success
                    // callback reaches the caller.
                    await SaveUpdatedSensorValuesAsync(updatedAsset);
                    _flow.Next();
                }).OnFailure(error => { ShowRetryDialog("Dialog_Title_Retry_Upload_Sensor_Replacement", true, error.Message); }));
        }

        /// <summary>
        /// Identity and credentials come from the new sensor, while firmware, sensor, type,
        /// battery, profiles and measurements come from the cloud response.
        /// </summary>
        private async Task SaveUpdatedSensorValuesAsync(AssetExtendedResponse updatedAsset)
        {
            // The original asset object is updated in place and stored, so callers holding it see
            // the new sensor's values.
            var newAsset = _parameters.OriginalAsset;

            newAsset.DeviceID = _parameters.NewSensor.DeviceID;
            newAsset.AuthenticationID = _parameters.NewSensor.AuthenticationID;
            newAsset.AuthenticationPassKey = _parameters.NewSensor.AuthenticationPassKey;
            newAsset.FirmwareUpdate = updatedAsset.FirmwareUpdate;
            newAsset.FirmwareVersion = updatedAsset.FirmwareVersion;
            newAsset.Sensor = updatedAsset.Sensor;
            newAsset.SensorType = updatedAsset.SensorType;
            newAsset.BatteryLevel = updatedAsset.BatteryLevel;
            newAsset.ConfigurationProfiles = updatedAsset.ConfigurationProfiles;
            newAsset.Measurements = updatedAsset.Measurements;

            // The updated asset is written back to the local repository.
            await _assetRepo.PutAsync(newAsset);
        }

        /// <summary>
        /// Runs as the final flow step even after a failure. It stops every sub-use-case that was
        /// started with its connection left open.
        /// </summary>
        private void Disconnect()
        {
            _readFirmwareVersionUseCase.Stop();
            _readSensorConfigUseCase.Stop();
            _writeNameplateUseCase.Stop();
            _setPowerSavingUseCase.Stop();
            _writeSensorConfigUseCase.Stop();
            _setSynchronizationUseCase.Stop();
            _writeCommissioningSettingsUseCase.Stop();

            // Next is still called so the flow can reach its success or failure handler after this
            // last step.
            _flow.Next();
        }

        /// <summary>
        /// Invoked by the flow after the last step; the warning text is built only at this point,
        /// so it includes warnings from the upload step.
        /// </summary>
        private void OnSuccess()
        {
            // The message is null when there are no warnings.
            _callback?.OnReplaceSensorSuccess(BuildWarningMessage());
        }

        /// <summary>
        /// The flow's failure value is turned into a string; a null value reaches the caller as a
        /// null error.
        /// </summary>
        private void OnFail(object obj)
        {
            _callback?.OnReplaceSensorError(obj?.ToString());
        }

        /// <summary>
        /// Reads the old sensor's measurement interval feature, or defaults to 60 minutes when the
        /// sensor or feature is missing.
        /// </summary>
        private TimeSpan GetSensorMeasurementInterval()
        {
            var intervalFeature = ((AssetSensorResponse)_parameters.OriginalAsset).Sensor?.Features
                ?.FirstOrDefault(p => p.FeatureKey == "SensorMeasurementInterval");
            if (intervalFeature != null)
            {
                // The feature value is taken as minutes, e.g. "30" gives a 30-minute interval.
                var intervalValue = intervalFeature.FeatureValue.ToString().ParseDouble();
                return TimeSpan.FromMinutes(intervalValue);
            }

            return TimeSpan.FromMinutes(60);
        }

        /// <summary>
        /// Null when the old asset lacks the feature; ParseBoolean receives that null as it is.
        /// </summary>
        private bool GetIsTriAxisRawDataReadEnabled()
        {
            var triAxisFeatureValue = _parameters.OriginalAsset.GetFeature("3AxisVibrationRawData")?.FeatureValue?.ToString();
            return triAxisFeatureValue.ParseBoolean();
        }

        /// <summary>
        /// Checks feature support from the new sensor's type and firmware version, so it depends on
        /// the firmware read earlier in the flow.
        /// </summary>
        private async Task<bool> HasSensorFeatureAsync(string sensorFeatureKey)
        {
            return await SensorFeatureUtils.HasFeatureAsync(_parameters.NewSensor.SensorTypeKey.SensorType, _parameters.NewSensor.FirmwareVersion, sensorFeatureKey);
        }

        /// <summary>
        /// Merges by FeatureKey. For example, a list holding A=1 and B=2 plus incoming B=5 and C=7
        /// becomes A=1, B=5 and C=7.
        /// </summary>
        private void AddSensorFeatures(IEnumerable<SensorFeatureValueRequest> features)
        {
            if (features != null)
            {
                // Null entries are dropped; a null collection leaves the list unchanged.
                var newValues = features.Where(p => p != null);
                // Existing entries whose key matches any incoming feature are removed before
                // adding, so each key holds the value from the most recent step.
                _sensorFeatures.Remove(p1 => newValues.Any(p2 => p1.FeatureKey == p2.FeatureKey));
                _sensorFeatures.AddAll(newValues);
            }
        }

        /// <summary>
        /// Every step's retry goes through here, passing the new sensor's type key to the flow's
        /// retry dialog along with the title key and message.
        /// </summary>
        private void ShowRetryDialog(string titleKey, bool networkError = false, string message = null)
        {
            var sensorTypeKey = _parameters.NewSensor.SensorTypeKey;
            _flow.ShowRetryDialog(_popup, _localization, titleKey, networkError, sensorTypeKey, message, false);
        }

        private void AddWarning(string warning)
        {
            _warningList.Add(warning);
        }

        /// <summary>
        /// Example: two warnings give the subtitle, a blank line, then "‣ w1", a blank line and "‣
        /// w2".
        /// </summary>
        private string BuildWarningMessage()
        {
            if (_warningList.Any())
            {
                var titleText = _localization.GetString("ReplaceSensorWarning_Subtitle") + Environment.NewLine + Environment.NewLine;
                // Each warning follows the subtitle as a bulleted item separated by a blank line.
                return titleText + "‣ " + string.Join(Environment.NewLine + Environment.NewLine + "‣ ", _warningList);
            }

            return null;
        }

        /// <summary>
        /// Used both to skip synchronization and to add the advanced-replacement warning after
        /// upload.
        /// </summary>
        private bool IsAdvancedReplacement()
        {
            // A replacement is advanced when the new sensor type differs from the old one.
            return ((AssetSensorResponse)_parameters.OriginalAsset).SensorType != _parameters.NewSensor.SensorTypeKey.SensorType;
        }
    }
}
