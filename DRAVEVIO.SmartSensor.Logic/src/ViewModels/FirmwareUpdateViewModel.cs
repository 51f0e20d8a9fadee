/*
 * Runs a sensor firmware update as one ordered flow of steps. The steps load the firmware file,
 * read measurements, the firmware version and the config, prepare a bootloader if needed, write
 * the firmware, wait for the reboot and check the new version. Afterwards they restore the
 * passkey, nameplate, config and time, and upload sensor values. Each step starts a use case with
 * this object as its callback; success callbacks move the shared Flow on with Next, and failures
 * either call Fail or hand a retry dialog to the Flow. Later steps read state cached by earlier
 * ones, so the order in FirmwareUpdateFlow matters. OnCreate must get a Parameters object, and
 * both ways the flow can end lead to CompleteFlow, which shows the result popup and navigates
 * away.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Flow;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ResetSensorData;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using LoadMeasurements = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using ReadConfig = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig;
using ReadSensorValues = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Implements one callback interface per use case so the same instance can be passed as the
    /// callback to every ExecuteAsync it starts; PostFirmwareVersionUseCase is awaited without a
    /// callback and has no interface here.
    /// </summary>
    public class FirmwareUpdateViewModel : PageBaseViewModel,
        LoadMeasurementsUseCase.ICallback,
        ReadSensorConfigUseCase.ICallback,
        WriteFirmwareUseCase.ICallback,
        WriteSensorConfigUseCase.ICallback,
        WriteNameplateUseCase.ICallback,
        ScanAndConnectSensorUseCase.ICallback,
        ReadSensorValuesUseCase.ICallback,
        AddFeatureUseCase.ICallback,
        WriteTimeUseCase.ICallback,
        ResetSensorDataUseCase.ICallback,
        ReadFirmwareVersionUseCase.ICallback,
        ActivateBootloaderModeUseCase.ICallback,
        WritePasswordUseCase.ICallback,
        PostPasswordUseCase.ICallback,
        CheckBootloaderModeUseCase.ICallback
    {
        /// <summary>
        /// Injected use cases, run one at a time by the flow steps below.
        /// </summary>
        private readonly CheckBootloaderModeUseCase _checkBootloaderModeUseCase;
        private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
        private readonly WriteFirmwareUseCase _writeFirmwareUseCase;
        private readonly WriteNameplateUseCase _writeNameplateUseCase;
        private readonly ReadSensorConfigUseCase _readSensorConfigUseCase;
        private readonly ActivateBootloaderModeUseCase _activateBootloaderModeUseCase;
        private readonly WriteSensorConfigUseCase _writeSensorConfigUseCase;
        private readonly WriteTimeUseCase _writeTimeUseCase;
        private readonly ScanAndConnectSensorUseCase _scanAndConnectSensorUseCase;
        private readonly ReadSensorValuesUseCase _readSensorValuesUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly ResetSensorDataUseCase _resetSensorUseCase;
        private readonly ReadFirmwareVersionUseCase _readFirmwareVersionUseCase;
        private readonly PostFirmwareVersionUseCase _postFirmwareVersionUseCase;
        private readonly FirmwareFileRepository _firmwareFileRepository;
        private readonly FirmwareDetailsRepository _firmwareDetailsRepository;
        private readonly WritePasswordUseCase _writePasswordUseCase;
        private readonly PostPasswordUseCase _postPasswordUseCase;

        /// <summary>
        /// Built and started in OnCreate; every success callback advances it with Next, and
        /// failures end it with Fail or go through ShowRetryPopup.
        /// </summary>
        private Flow _firmwareUpdateFlow;
        private Parameters _parameters;
        private FirmwareFileResponse _firmwareFile;
        /// <summary>
        /// Assigned in GetFwFile before it calls Next, so the ExecuteIf predicates of later steps
        /// that call Contains on it run only after it is set.
        /// </summary>
        private IEnumerable<FirmwareUpdateClearFlag> _clearFlags;
        /// <summary>
        /// Set by the bootloader check; when true, reading measurements, reading the firmware
        /// version and the version-match check are all skipped.
        /// </summary>
        private bool _isInBootloaderMode;
        /// <summary>
        /// Set only when the user confirms closing; afterwards ShowRetryPopup and CompleteFlow show
        /// nothing.
        /// </summary>
        private bool _isCancelled;
        /// <summary>
        /// True while the bootloader is written; it picks bootloader or firmware status texts and
        /// decides whether the reboot wait after the bootloader runs.
        /// </summary>
        private bool _isWritingBootloader;
        /// <summary>
        /// Set before bootloader activation starts and cleared after a successful firmware write;
        /// it picks the bootloader text variant and skips the reboot wait after the bootloader
        /// write.
        /// </summary>
        private bool _isBootloaderModeActivated;
        private string _targetFirmwareVersion;
        private SensorFeatureRequest _sensorFeatureRequest;

        /// <summary>
        /// Filled by the measurement read; its FirmwareVersion makes the separate firmware read
        /// unnecessary, and its Nameplate is written back after the update.
        /// </summary>
        private LoadMeasurements.Result _cachedMeasurementResult;
        /// <summary>
        /// Config read before the update; the first ReadSensorConfig success stores here, and its
        /// null state is how the callback tells the first read from the second.
        /// </summary>
        private SensorConfigData _cachedSensorConfig;
        /// <summary>
        /// Config read after the update, with four values copied from the pre-update config;
        /// written back by RestoreSensorConfig.
        /// </summary>
        private SensorConfigData _sensorConfigToBeWritten;
        /// <summary>
        /// Credentials saved by ResetPasskeyForRebooting before they are cleared on SensorInfo, and
        /// written back by RestorePasskey.
        /// </summary>
        private string _cachedAuthPasskey;
        private string _cachedAuthId;

        /// <summary>
        /// Stays false unless the passkey write succeeds; IsRestorePasskeyFailed uses it to decide
        /// whether the default passkey is posted.
        /// </summary>
        private bool _restorePasskeySuccess;

        /// <summary>
        /// Version read from the sensor before the write, used only when measurements gave no
        /// version.
        /// </summary>
        private string _oldFwVersion;

        private bool _writeFwDone; // WriteFw stage is done
        /// <summary>
        /// Null until the post-write version check runs; CompleteFlow counts only false as failure,
        /// and ShowRetryPopup picks its message from it.
        /// </summary>
        private bool? _fwUpdateConfirmed; // Whether confirmed the expected FW updated
        private bool _bootAfterWriteFwDone; // Boot after write FW stage is done
        private bool? _eraseTrendDone; // Whether Trend Data erased

        public FirmwareUpdateViewModel(CheckBootloaderModeUseCase checkBootloaderModeUseCase, LoadMeasurementsUseCase loadMeasurementsUseCase, WriteFirmwareUseCase writeFirmwareUseCase, WriteNameplateUseCase writeNameplateUseCase, ReadSensorConfigUseCase readSensorConfigUseCase, ActivateBootloaderModeUseCase activateBootloaderModeUseCase, WriteSensorConfigUseCase writeSensorConfigUseCase, WriteTimeUseCase writeTimeUseCase, ScanAndConnectSensorUseCase scanAndConnectSensorUseCase, ReadSensorValuesUseCase readSensorValuesUseCase, AddFeatureUseCase addFeatureUseCase, ResetSensorDataUseCase resetSensorDataUseCase, ReadFirmwareVersionUseCase readFirmwareVersionUseCase, PostFirmwareVersionUseCase postFirmwareVersionUseCase, WritePasswordUseCase changePasswordUseCase, PostPasswordUseCase postPasswordUseCase, FirmwareFileRepository firmwareFileRepository, FirmwareDetailsRepository firmwareDetailsRepository) : base(false)
        {
            _checkBootloaderModeUseCase = checkBootloaderModeUseCase;
            _loadMeasurementsUseCase = loadMeasurementsUseCase;
            _writeFirmwareUseCase = writeFirmwareUseCase;
            _writeNameplateUseCase = writeNameplateUseCase;
            _readSensorConfigUseCase = readSensorConfigUseCase;
            _activateBootloaderModeUseCase = activateBootloaderModeUseCase;
            _writeSensorConfigUseCase = writeSensorConfigUseCase;
            _writeTimeUseCase = writeTimeUseCase;
            _scanAndConnectSensorUseCase = scanAndConnectSensorUseCase;
            _readSensorValuesUseCase = readSensorValuesUseCase;
            _addFeatureUseCase = addFeatureUseCase;
            _resetSensorUseCase = resetSensorDataUseCase;
            _readFirmwareVersionUseCase = readFirmwareVersionUseCase;
            _postFirmwareVersionUseCase = postFirmwareVersionUseCase;
            _firmwareFileRepository = firmwareFileRepository;
            _firmwareDetailsRepository = firmwareDetailsRepository;
            _writePasswordUseCase = changePasswordUseCase;
            _postPasswordUseCase = postPasswordUseCase;
        }

        /// <summary>
        /// Parameters must be the navigation data; SensorInfo comes from Asset when it is set and
        /// from WithoutAsset otherwise.
        /// </summary>
        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            _parameters = navigationData as Parameters;
            SensorType = _parameters.SensorInfo.SensorTypeKey.SensorType;
            // Null when the sensor has no pending firmware update; the post-write check compares
            // the read version against this value.
            _targetFirmwareVersion = _parameters.SensorInfo.FirmwareUpdate?.UpdateFirmwareVersion;

            // The flow starts as soon as the page is created, and OnFlowCompleted and OnFlowBroken
            // both end in CompleteFlow.
            _firmwareUpdateFlow = FirmwareUpdateFlow();
            _firmwareUpdateFlow.Start(OnFlowCompleted, OnFlowBroken);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Calls Stop on the use cases the flow may have running when the page goes away.
            _checkBootloaderModeUseCase.Stop();
            _loadMeasurementsUseCase.Stop();
            _writeFirmwareUseCase.Stop();
            _writeNameplateUseCase.Stop();
            _readSensorConfigUseCase.Stop();
            _writeTimeUseCase.Stop();
            _writeSensorConfigUseCase.Stop();
            _scanAndConnectSensorUseCase.Stop();
            _resetSensorUseCase.Stop();
            _readFirmwareVersionUseCase.Stop();
            _activateBootloaderModeUseCase.Stop();
        }

        /// <summary>
        /// Back navigation has two stages: first IsCancelAllowed may refuse with an OK-only
        /// message, otherwise a No/Yes confirmation is shown.
        /// </summary>
        public override async void OnBackRequested()
        {
            if (!IsCancelAllowed())
            {
                await Popup.ShowMessageAsync(
                    null,
                    Localization.GetString("FirmwareUpdate_CancelNotAllowed"),
                    null,
                    Localization.GetString("Button_Ok"));
                return;
            }                

            await Popup.ShowMessageAsync(
                null,
                Localization.GetString("FirmwareUpdate_CloseText"),
                Localization.GetString("Button_No"),
                Localization.GetString("Button_Yes"),
                result => {
                    // Only a DialogResult.Ok answer cancels; the flag is set before navigating
                    // back so that later failure callbacks show no retry dialogs and CompleteFlow
                    // shows no result popup.
                    if (result == DialogResult.Ok)
                    {
                        _isCancelled = true;
                        base.OnBackRequested();
                    }
                });
        }

        private Flow FirmwareUpdateFlow()
        {
            // Several steps appear more than once. ReadSensorConfig runs before the write to cache
            // the config and again afterwards to get the new one to merge. WaitForRebooting waits
            // after the bootloader write, after the firmware write and after the trend erase. The
            // OnEnd handlers set _writeFwDone and _bootAfterWriteFwDone, which steer how
            // firmware-read callbacks branch and which retry message ShowRetryPopup uses.
            // UploadNewFwVersionToBackend posts the target version before the check; if the check
            // reads another version, that version is posted instead.
            return Flow.CreateFlow(
                    FlowTask.New(GetFwFile),
                    FlowTask.New(CheckForBootloaderMode).ExecuteIf(ShouldCheckForBootloaderMode).Optional(),
                    FlowTask.New(ReadMeasurements).ExecuteIf(IsReadMeasurementsRequired),
                    FlowTask.New(ReadFirmware).ExecuteIf(IsReadFirmwareRequired),
                    // CheckIfFwVersionMatching may fail here for terminate updating
                    FlowTask.New(CheckIfFwVersionMatching).ExecuteIf(ShouldCheckFwVersionMismatch),
                    FlowTask.New(ReadSensorConfig).ExecuteIf(IsReadConfigRequired),
                    FlowTask.New(ActivateBootloaderMode).ExecuteIf(IsActivateBootloaderRequired),
                    FlowTask.New(WriteBootloader).ExecuteIf(IsWriteBootloaderRequiredAsync),
                    FlowTask.New(WaitForRebooting).ExecuteIf(IsBootloaderRebootRequired),
                    FlowTask.New(WriteFirmwareFile).OnEnd(() => _writeFwDone = true),
                    FlowTask.New(ResetPasskeyForRebooting).ExecuteIf(IsResetPasskeyRequired),
                    FlowTask.New(UploadNewFwVersionToBackend),
                    FlowTask.New(WaitForRebooting).OnEnd(() => _bootAfterWriteFwDone = true),
                    FlowTask.New(CheckFirmwareWasUpdated),
                    FlowTask.New(EraseTrendData).ExecuteIf(IsEraseTrendDataRequiredAsync),
                    FlowTask.New(WaitForRebooting).ExecuteIf(IsEraseTrendDataRequiredAsync),
                    FlowTask.New(RestorePasskey).ExecuteIf(IsRestorePasskeyRequired).Optional(),
                    FlowTask.New(UploadDefaultPasskey).ExecuteIf(IsRestorePasskeyFailed).Optional().RunEvenIfFlowFails(),
                    FlowTask.New(RestoreNameplate).ExecuteIf(IsRestoreNameplateRequired).Optional(),
                    FlowTask.New(ReadSensorConfig).ExecuteIf(IsReadConfigRequired).Optional(),
                    FlowTask.New(RestoreSensorConfig).ExecuteIf(IsRestoreConfigRequired).Optional(),
                    FlowTask.New(RestoreTime).ExecuteIf(IsRestoreTimeRequired).Optional(),
                    FlowTask.New(ReadSensorValues).Optional(),
                    FlowTask.New(UploadSensorValues).ExecuteIf(IsUploadSensorValuesRequired).Optional()
                );
        }

        /// <summary>
        /// Get FW file
        /// </summary>
        private async void GetFwFile()
        {
            // With no firmware ID, _firmwareFile stays null and the check further down fails the
            // flow.
            var firmwareId = _parameters?.SensorInfo.FirmwareUpdate?.UpdateFirmwareID;

            if (firmwareId.HasValue)
            {
                _firmwareFile = await _firmwareFileRepository.FindAsync(p => p.FirmwareId == firmwareId);
                var firmwareDetails =
                    await _firmwareDetailsRepository.FindAsync(p => p.FirmwareID == firmwareId);

                // FW update requests with the same FW version but distinct file size of test vs non-test package
                // Need to clear trend data even if FWs are the same.
                if(_firmwareFile != null)
                {
                    // The firmware utility is looked up by the sensor type key; it supplies the
                    // clear flags that decide which data must be restored after the update.
                    ISensorFirmwareUtils fwUtils = DependencyManager
                        .ResolveKeyed<ISensorFirmwareUtils>(_parameters.SensorInfo.SensorTypeKey);

                    if(fwUtils == null)
                    {
                        // Without a utility for this sensor type the step ends here.
                        _firmwareUpdateFlow.Fail();
                        return;
                    }

                    // Clear flags based on firmware version
                    _clearFlags = fwUtils.GetFirmwareUpdateClearFlags(_firmwareFile, firmwareDetails);
                    // Next is called only after _clearFlags is assigned.
                    _firmwareUpdateFlow.Next();
                }
            }

            // Covers both a missing firmware ID and a file that is not in the repository; the path
            // where no utility is found has already returned after its own Fail, so Fail runs only
            // once.
            if (_firmwareFile == null)
            {
                _firmwareUpdateFlow.Fail();
            }
        }

        /// <summary>
        /// Check whether Sensor is in Bootloader mode or not
        /// </summary>
        private async void CheckForBootloaderMode()
        {
            // The flow continues only when a bootloader check callback calls Next or Fail.
            UpdateStatusText = Localization.GetString("FirmwareUpdate_Preparing");

            await _checkBootloaderModeUseCase.ExecuteAsync(
                new CheckBootloaderModeUseCase.Parameter
                {
                    AutoConnectionClose = false,
                    ShowPopups = false,
                    Asset = _parameters?.Asset,
                    WithoutAsset = _parameters?.WithoutAsset
                }, this);
        }

        /// <summary>
        /// Should check for Bootloader mode or not?
        /// </summary>
        private bool ShouldCheckForBootloaderMode()
        {
            return _checkBootloaderModeUseCase.IsSupported(_parameters.SensorInfo.SensorTypeKey);
        }

        /// <inheritdoc />
        void CheckBootloaderModeUseCase.ICallback.OnCheckBootloaderModeSuccess(bool isBootloaderMode)
        {
            // The stored result lets the predicates of the measurement, firmware-read and
            // version-match steps skip them for a sensor already in bootloader mode.
            _isInBootloaderMode = isBootloaderMode;
            _firmwareUpdateFlow.Next();
        }

        /// <inheritdoc />
        void CheckBootloaderModeUseCase.ICallback.OnCheckBootloaderModeFail(string message)
        {
            Logger.Log("Could not determine bootloader mode status. Reason: " + message, LogLevel.Debug);
            // The failure ends the flow through Fail instead of offering a retry.
            _firmwareUpdateFlow.Fail();
        }

        /// <summary>
        /// Should read measurements or not?
        /// </summary>
        private bool IsReadMeasurementsRequired()
        {
            // Measurements need a commissioned sensor, meaning a non-null Asset, support for the
            // sensor type and a sensor not in bootloader mode.
            return IsSensorCommissioned() &&
                _loadMeasurementsUseCase.IsSupported(_parameters.SensorInfo.SensorTypeKey) &&
                !_isInBootloaderMode;
        }

        /// <summary>
        /// Get Measurements
        /// </summary>
        private async void ReadMeasurements()
        {
            UpdateState = UpdateFirmwareState.ReadingMeasurements;
            UpdateFirmwareStateAndText(State.Connecting);

            // The nameplate is built from the asset's properties, and the connection stays open
            // for the steps that follow.
            await _loadMeasurementsUseCase.ExecuteAsync(new LoadMeasurementsUseCase.Parameter
            {
                Asset = _parameters.Asset,
                NameplateToBeRestored = new NameplateData(((AssetSensorResponse)_parameters.Asset).AssetProperties),
                SelfTestRequest = false,
                AutoConnectionClose = false,
                ShowPopups = false,
                MeasurementOnDemand = false
            }, this);
        }

        /// <inheritdoc />
        public void OnCommandProgress(string newStatus)
        {
            // Only progress texts containing a digit are shown, with "..." added; for example
            // "Step 2" becomes "Step 2...", while a text with no digits or null leaves the
            // previous status.
            if (newStatus != null && Regex.IsMatch(newStatus, @"\d"))
                UpdateStatusText = newStatus + "...";
        }

        /// <inheritdoc />
        void LoadMeasurementsUseCase.ICallback.OnMeasurementsSuccess(LoadMeasurements.Result result)
        {
            // The cached result provides the old firmware version for the version-match check and
            // the nameplate for RestoreNameplate.
            _cachedMeasurementResult = result;
            _firmwareUpdateFlow.Next();
        }

        /// <inheritdoc />
        void LoadMeasurementsUseCase.ICallback.OnMeasurementsFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Load_Measurement", message);
        }

        /// <summary>
        /// Should read firmware or not?
        /// </summary>
        private bool IsReadFirmwareRequired()
        {
            // The firmware version is read on its own only when measurements were skipped or
            // returned no version, and never in bootloader mode.
            return
                _cachedMeasurementResult?.FirmwareVersion == null &&
                !_isInBootloaderMode;
        }

        /// <summary>
        /// Get Firmware
        /// </summary>
        private async void ReadFirmware()
        {
            // The same ReadFirmwareVersionAsync call is reused after the write by
            // CheckFirmwareWasUpdated, and the shared callback tells the two apart.
            UpdateState = UpdateFirmwareState.ReadingFirmware;
            await ReadFirmwareVersionAsync();
        }

        /// <inheritdoc />
        async void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadSuccess(string firmwareVersion)
        {
            // The same callback serves two steps. The first read, before the write, records the
            // old version. Any later read, from CheckFirmwareWasUpdated, is compared with the
            // target version. The first branch is taken only before the firmware write and while
            // no old version is known from either source.
            if (!_writeFwDone && _oldFwVersion == null && _cachedMeasurementResult?.FirmwareVersion == null)
            {
                _oldFwVersion = firmwareVersion;
                _firmwareUpdateFlow.Next();
            }
            else if (firmwareVersion == _targetFirmwareVersion)
            {
                // The version read after the write equals the target version, so the update is
                // confirmed.
                _fwUpdateConfirmed = true;
                _firmwareUpdateFlow.Next();
            }
            else
            {
                // Marks the update as not confirmed, posts the version the sensor reports, which
                // replaces the target version posted earlier, and then ends the flow with the
                // writing-unsuccessful message.
                _fwUpdateConfirmed = false;

                await PostFirmwareVersionAsync(firmwareVersion);

                _firmwareUpdateFlow.Fail(Localization.GetString("FirmwareUpdate_WritingUnsuccessful"));
            }
        }

        /// <inheritdoc />
        void ReadFirmwareVersionUseCase.ICallback.OnFirmwareVersionReadFail(string message)
        {
            // Uses the same condition as the success callback to tell the pre-write read from the
            // check after the write; only the later read passes true for skipIfCancel.
            if (!_writeFwDone && _oldFwVersion == null && _cachedMeasurementResult?.FirmwareVersion == null)
                ShowRetryPopup("Dialog_Title_Retry_Read_Firmware", message);
            else
                ShowRetryPopup("Dialog_Title_Retry_Read_Firmware", message, true);
        }

        /// <summary>
        /// Should verify whether two FW version match or not?
        /// </summary>
        private bool ShouldCheckFwVersionMismatch()
        {
            // The match check runs only for commissioned sensors not in bootloader mode; otherwise
            // the flow goes straight on to the config read.
            return IsSensorCommissioned() && !_isInBootloaderMode;
        }

        /// <summary>
        /// If Sensor has different FW as the one in the backend than upload new FW to the Backend
        /// Otherwise stop logging
        /// </summary>
        private async void CheckIfFwVersionMatching()
        {
            // After firmware writing, when measurements will be skipped (in case if sensor is not-commissioned)
            // sensor firmware version will be read from sensor inside _oldFwVersion
            var firmwareVersion = _cachedMeasurementResult?.FirmwareVersion ?? _oldFwVersion;

            // The known version comes from SensorInfo, and the sensor's version comes from
            // measurements or else from the separate firmware read.
            Logger.Log($"Known.FirmwareVersion={_parameters.SensorInfo.FirmwareVersion}, Sensor.FirmwareVersion={firmwareVersion}",LogLevel.Debug);

            // A null known FirmwareVersion counts as a mismatch. When the two versions differ, the
            // sensor's own version is posted and the update stops, so no firmware is written over
            // a version the backend did not know about.
            if (string.Equals(_parameters.SensorInfo.FirmwareVersion, firmwareVersion))
            {
                _firmwareUpdateFlow.Next();
            }
            else
            {
                // Example: the known version is "2.1" and the sensor reports "2.3", so "2.3" is
                // posted and the flow fails with the mismatch message before anything is written.
                await PostFirmwareVersionAsync(firmwareVersion);

                _firmwareUpdateFlow.Fail(Localization.GetString("FirmwareUpdate_FirmwareVersionMismatch"));
            }
        }

        /// <summary>
        /// Get Sensor Config
        /// </summary>
        private async void ReadSensorConfig()
        {
            // This step runs twice: before the write and again after the update, each time only
            // when the clear flags contain TagConfig.
            UpdateStatusText = Localization.GetString("FirmwareUpdate_ReadingSensorConfig");
            UpdateState = UpdateFirmwareState.ReadingSensorConfig;

            await _readSensorConfigUseCase.ExecuteAsync(
                new ReadSensorConfigUseCase.Parameter
                {
                    Asset = _parameters?.Asset,
                    WithoutAsset = _parameters?.WithoutAsset,
                    AutoConnectionClose = false,
                    ShowPopups = false,
                }, this);
        }

        /// <summary>
        /// Should Read Config or not?
        /// </summary>
        private bool IsReadConfigRequired()
        {
            // The same predicate guards both config reads, and IsRestoreConfigRequired calls it as
            // well.
            return _clearFlags.Contains(FirmwareUpdateClearFlag.TagConfig) &&
                _readSensorConfigUseCase.IsSupported(_parameters?.SensorInfo?.SensorTypeKey);
        }

        /// <inheritdoc />
        void ReadSensorConfigUseCase.ICallback.OnReadConfigSuccess(ReadConfig.Result result)
        {
            // The first read, before the write, only caches the config.
            if (_cachedSensorConfig == null)
            {
                _cachedSensorConfig = result.SensorConfig;
            }
            else
            {
                // On the second read the post-update config is kept, but its measurement interval,
                // tri-axis raw data setting and uptime and lifetime counters are overwritten with
                // the cached values; for example, an interval of X before the update and Y after
                // it is written back as X.
                _sensorConfigToBeWritten = result.SensorConfig;
                _sensorConfigToBeWritten.MeasurementInterval = _cachedSensorConfig.MeasurementInterval;
                _sensorConfigToBeWritten.IsTriAxisRawDataReadEnabled = _cachedSensorConfig.IsTriAxisRawDataReadEnabled;
                _sensorConfigToBeWritten.TagUptimeCount = _cachedSensorConfig.TagUptimeCount;
                _sensorConfigToBeWritten.TagLifetimeCount = _cachedSensorConfig.TagLifetimeCount;
            }
            
            _firmwareUpdateFlow.Next();
        }

        /// <inheritdoc />
        void ReadSensorConfigUseCase.ICallback.OnReadConfigFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Read_Config", message);
        }

        /// <summary>
        /// ActivateBootloaderMode
        /// </summary>
        private async void ActivateBootloaderMode()
        {
            // The flag is set before the use case starts, so status texts already use the
            // bootloader variant and the reboot wait after the bootloader write is skipped.
            _isBootloaderModeActivated = true;
            UpdateStatusText = Localization.GetString("FirmwareUpdate_ActivateBootloaderMode");
            UpdateState = UpdateFirmwareState.ReadingSensorConfig;

            // AutoConnectionClose is true here, unlike the reads before it.
            await _activateBootloaderModeUseCase.ExecuteAsync(new ActivateBootloaderModeUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                ShowPopups = false,
                AutoConnectionClose = true
            }, this);
        }

        /// <summary>
        /// Should activate Bootloader mode or not?
        /// </summary>
        private bool IsActivateBootloaderRequired()
        {
            // Whether activation runs depends only on support for the sensor type.
            return _activateBootloaderModeUseCase.IsSupported(_parameters.SensorInfo.SensorTypeKey);
        }

        /// <inheritdoc />
        async void ActivateBootloaderModeUseCase.ICallback.OnActivateBootloaderModeSuccess()
        {
            // Next is called only after the fixed 15-second wait.
            await Task.Delay(15_000); // waiting for the sensor to reset
            _firmwareUpdateFlow.Next();
        }

        /// <inheritdoc />
        void ActivateBootloaderModeUseCase.ICallback.OnActivateBootloaderModeFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Activate_BootloaderMode", message);
        }

        /// <summary>
        /// Write Bootloader
        /// </summary>
        private void WriteBootloader()
        {
            Logger.Log("Writing bootloader has been started...", LogLevel.Debug);
            // The flag routes state changes to the bootloader texts and makes
            // IsBootloaderRebootRequired consider a reboot wait.
            _isWritingBootloader = true;
            ExecuteWriteFirmwareUseCase(true);
        }

        /// <summary>
        /// Should write Bootloader or not?
        /// </summary>
        private async Task<bool> IsWriteBootloaderRequiredAsync()
        {
            // The second argument asks whether a bootloader write, rather than a firmware write,
            // is supported for this sensor.
            return await _writeFirmwareUseCase.IsSupportedAsync(_parameters.SensorInfo, true);
        }

        /// <summary>
        /// Should reboot after Boot Loader activation?
        /// </summary>
        private bool IsBootloaderRebootRequired()
        {
            // Cases: bootloader written without activation means waiting for the reboot;
            // bootloader written after activation, or no bootloader write, means no wait.
            return _isWritingBootloader && !_isBootloaderModeActivated;
        }

        private void UpdateBootloaderStateAndText(State state)
        {
            // Connecting shows the preparing text, and any other state shows the updating text;
            // activation picks the bootloader wording, otherwise the flash loader wording is used.
            switch (state)
            {
                case State.Connecting:
                    UpdateState = UpdateFirmwareState.Connecting;
                    UpdateStatusText = _isBootloaderModeActivated ? 
                        Localization.GetString("BootloaderUpdate_Preparing") : Localization.GetString("FlashLoaderUpdate_Preparing");
                    break;
                default:
                    UpdateState = UpdateFirmwareState.WritingBootloader;
                    UpdateStatusText = _isBootloaderModeActivated ?
                        Localization.GetString("BootloaderUpdate_Updating") : Localization.GetString("FlashLoaderUpdate_Updating");
                    break;
            }
        }

        /// <summary>
        /// Write Firmware
        /// </summary>
        private void WriteFirmwareFile()
        {
            Logger.Log("Writing firmware has been started...", LogLevel.Debug);
            // Clearing the flag makes state callbacks show firmware texts and lets the success
            // callback reset the activation state.
            _isWritingBootloader = false;
            ExecuteWriteFirmwareUseCase(false);
        }

        private void UpdateFirmwareStateAndText(State state)
        {
            switch (state)
            {
                case State.Connecting:
                    UpdateState = UpdateFirmwareState.Connecting;
                    UpdateStatusText = Localization.GetString("FirmwareUpdate_Preparing");
                    break;
                default:
                    UpdateState = UpdateFirmwareState.WritingFirmware;
                    // The localized text is formatted with the target version, for example showing
                    // the version being written.
                    UpdateStatusText = string.Format(Localization.GetString("FirmwareUpdate_Updating"), _targetFirmwareVersion);
                    break;
            }
        }

        private async void ExecuteWriteFirmwareUseCase(bool isBootloader)
        {
            // The progress bar restarts at zero for the bootloader write and again for the
            // firmware write.
            UpdateProgressPercentage = 0;

            await _writeFirmwareUseCase.ExecuteAsync(
                new WriteFirmwareUseCase.Parameter
                {
                    Asset = _parameters?.Asset,
                    WithoutAsset = _parameters?.WithoutAsset,
                    IsBootLoader = isBootloader,
                    ShowPopups = false,
                    AutoConnectionClose = true
                }, this);
        }

        /// <inheritdoc />
        void WriteFirmwareUseCase.ICallback.OnFirmwareUpdateProgress(int percentage)
        {
            UpdateProgressPercentage = percentage;
        }

        /// <inheritdoc />
        void WriteFirmwareUseCase.ICallback.OnFirmwareUpdateStateChanged(State state)
        {
            if (_isWritingBootloader)
                UpdateBootloaderStateAndText(state);
            else
                UpdateFirmwareStateAndText(state);
        }

        /// <inheritdoc />
        void WriteFirmwareUseCase.ICallback.OnFirmwareUpdateSuccess()
        {
            // Only after the firmware write, not the bootloader write, is the activation use case
            // stopped and its flag cleared; the bootloader write just moves on.
            if(! _isWritingBootloader) {
                _activateBootloaderModeUseCase.Stop();// assume sensor is booted up again
                _isBootloaderModeActivated = false;
            }
            _firmwareUpdateFlow.Next();
        }

        /// <inheritdoc />
        void WriteFirmwareUseCase.ICallback.OnFirmwareUpdateFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Write_Firmware", message);
        }

        /// <summary>
        /// ResetPasskeyForRebooting
        /// </summary>
        private void ResetPasskeyForRebooting()
        {
            Logger.Log("Resetting passkey has been started...", LogLevel.Debug);
            // The credentials are saved in this object and then cleared on the shared SensorInfo
            // before the reboot; IsRestorePasskeyRequired later reads that cleared passkey to
            // decide whether to restore.
            _cachedAuthPasskey = _parameters.SensorInfo.AuthenticationPassKey;
            _cachedAuthId = _parameters.SensorInfo.AuthenticationID;
            _parameters.SensorInfo.AuthenticationPassKey = null;
            _parameters.SensorInfo.AuthenticationID = null;

            _firmwareUpdateFlow.Next();
        }

        /// <summary>
        /// Should reset passkey for rebooting or not?
        /// </summary>
        private bool IsResetPasskeyRequired()
        {
            // A reset is needed only when a passkey or ID is set and the clear flags allow passkey
            // recovery.
            var needsReset = _parameters.SensorInfo.AuthenticationPassKey != null ||
                             _parameters.SensorInfo.AuthenticationID != null;

            var resetPasskeyAllowed = _clearFlags.Contains(FirmwareUpdateClearFlag.PasskeyRecovery);

            return needsReset && resetPasskeyAllowed;
        }

        /// <summary>
        /// Upload New Fw Version To the Backend
        /// </summary>
        private async void UploadNewFwVersionToBackend()
        {
            // The target version is posted before the reboot and the check, and Next follows the
            // awaited post without checking its result.
            await PostFirmwareVersionAsync(_targetFirmwareVersion);

            _firmwareUpdateFlow.Next();
        }

        /// <summary>
        /// Waiting for reboot
        /// </summary>
        private async void WaitForRebooting()
        {
            Logger.Log("Waiting for rebooting has been started...", LogLevel.Debug);

            UpdateStatusText = Localization.GetString("FirmwareUpdate_Rebooting");
            UpdateState = UpdateFirmwareState.Rebooting;

            // The sensor is searched for up to 75 seconds; the connection stays open for the steps
            // after it.
            await _scanAndConnectSensorUseCase.ExecuteAsync(new ScanAndConnectSensorUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                ShowPopups = false,
                AutoConnectionClose = false,
                ScanTimeout = System.TimeSpan.FromSeconds(75)
            }, this);
        }

        /// <inheritdoc />
        void ScanAndConnectSensorUseCase.ICallback.OnConnectSuccess()
        {
            // Shared by all three reboot waits; reconnecting is what moves the flow on.
            _firmwareUpdateFlow.Next();
        }

        /// <inheritdoc />
        void ScanAndConnectSensorUseCase.ICallback.OnConnectFail()
        {
            // The retry message depends on the write and reboot stage reached; see ShowRetryPopup.
            ShowRetryPopup("Dialog_Title_NoSensor", Localization.GetString("Activation_Connection_Lost"));
        }

        /// <summary>
        /// Checking the new FW was uploaded to the device
        /// </summary>
        private async void CheckFirmwareWasUpdated()
        {
            // By now _writeFwDone is true, so the firmware-read callback compares the result with
            // the target version instead of storing it as the old version.
            UpdateState = UpdateFirmwareState.CheckFirmwareIsUpdated;
            await ReadFirmwareVersionAsync();
        }

        /// <summary>
        /// Erase Trend Data
        /// </summary>
        private async void EraseTrendData()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_EraseTrendData");
            UpdateState = UpdateFirmwareState.EraseTrendData;

            // Only trend data is reset, and the connection closes afterwards, so the reboot wait
            // after it reconnects.
            await _resetSensorUseCase.ExecuteAsync(
                new ResetSensorDataUseCase.Parameter
                {
                    Asset = _parameters?.Asset,
                    WithoutAsset = _parameters?.WithoutAsset,
                    ResetType = ResetType.TrendReset,
                    ShowPopups = false,
                    AutoConnectionClose = true
                }, this);
        }

        /// <summary>
        /// Should Erase Trend Data or not?
        /// </summary>
        private async Task<bool> IsEraseTrendDataRequiredAsync()
        {
            const ResetType resetType = ResetType.TrendReset;
            var typeKey = _parameters.SensorInfo.SensorTypeKey;
            // Guards both the erase and the reboot wait after it; without the FlashData flag or
            // support both are skipped and _eraseTrendDone stays null, which CompleteFlow does not
            // count as failure.
            return _clearFlags.Contains(FirmwareUpdateClearFlag.FlashData) &&
                await _resetSensorUseCase.IsSupportedAsync(typeKey, resetType);
        }

        /// <inheritdoc />
        void ResetSensorDataUseCase.ICallback.OnResetSensorSuccess()
        {
            _eraseTrendDone = true;
            _firmwareUpdateFlow.Next();
        }

        /// <inheritdoc />
        void ResetSensorDataUseCase.ICallback.OnResetSensorFail(string message)
        {
            // The failure is recorded before the retry dialog, so giving up here makes
            // CompleteFlow report failure.
            _eraseTrendDone = false;
            ShowRetryPopup("Dialog_Title_Retry_Erase_TrendData", Localization.GetString("FirmwareUpdate_EraseTrendFail"));
        }

        /// <summary>
        /// Restore Passkey
        /// </summary>
        private async void RestorePasskey()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_RestorePasskey");
            UpdateState = UpdateFirmwareState.RestoringPasskey;

            // OldPassword is null because the credentials were cleared before the reboot; the
            // saved passkey is written, or the saved ID when no passkey was saved.
            await _writePasswordUseCase.ExecuteAsync(new WritePasswordUseCase.Parameter
            {
                Asset = _parameters.Asset,
                WithoutAsset = _parameters.WithoutAsset,
                OldPassword = null,
                NewPassword = _cachedAuthPasskey ?? _cachedAuthId, // to cover the case when user uses authId
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        /// <summary>
        /// Is Restore Passkey Required?
        /// </summary>
        private bool IsRestorePasskeyRequired()
        {
            // Cached values exist only if ResetPasskeyForRebooting ran, so this is false for
            // sensors whose credentials were never cleared.
            var oldPasswordSaved = _cachedAuthPasskey != null || _cachedAuthId != null;
            var newPasswordFlashed = _parameters.SensorInfo.AuthenticationPassKey != null;

            // cached old password and new sensor has no password then we should restore passkey to the sensor
            return oldPasswordSaved && !newPasswordFlashed;
        }

        void WritePasswordUseCase.ICallback.OnWritePasswordSuccess()
        {
            // Setting this keeps UploadDefaultPasskey from running, and putting the saved values
            // back on SensorInfo makes them visible to the caller holding Parameters.
            _restorePasskeySuccess = true;

            // restore ID and Passkey from what we find in the Asset
            _parameters.SensorInfo.AuthenticationPassKey = _cachedAuthPasskey;
            _parameters.SensorInfo.AuthenticationID = _cachedAuthId;

            _firmwareUpdateFlow.Next();
        }

        void WritePasswordUseCase.ICallback.OnWritePasswordFail(string message)
        {
            // Left false so IsRestorePasskeyFailed lets the default-passkey upload run after the
            // retry dialog.
            _restorePasskeySuccess = false;

            ShowRetryPopup("Dialog_Title_Retry_Restore_Passkey", message);
        }

        private async void UploadDefaultPasskey()
        {
            // A null passkey is posted to the backend for this sensor.
            await _postPasswordUseCase.ExecuteAsync(new PostPasswordUseCase.Parameter
            {
                Asset = _parameters.Asset,
                WithoutAsset = _parameters.WithoutAsset,
                Passkey = null,
                RetryOnSyncIfFails = true // use retry flow here
            }, this);
        }

        void PostPasswordUseCase.ICallback.OnPostPasswordSuccess()
        {
            _firmwareUpdateFlow.Next();
        }

        void PostPasswordUseCase.ICallback.OnPostPasswordFail(string error)
        {
            ShowRetryPopup("Dialog_Title_Retry_Restore_Passkey", error);
        }

        /// <summary>
        /// Is Restore Passkey Failed?
        /// </summary>
        private bool IsRestorePasskeyFailed()
        {
            // Example: credentials were cleared before the reboot and the passkey write failed, so
            // the flag stays false, the passkey on SensorInfo is still null, and the default
            // passkey is posted.
            return IsRestorePasskeyRequired() && !_restorePasskeySuccess;
        }

        /// <summary>
        /// Restore Nameplate
        /// </summary>
        private async void RestoreNameplate()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_WritingNameplate");
            UpdateState = UpdateFirmwareState.WritingNameplate;

            // The cached measurement nameplate is written back; IsRestoreNameplateRequired has
            // already checked that it is not null.
            await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                Nameplate = _cachedMeasurementResult.Nameplate,
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        /// <summary>
        /// Should Restore Nameplate or not?
        /// </summary>
        private bool IsRestoreNameplateRequired()
        {
            // Requires a commissioned sensor, the NameplateData clear flag, a nameplate from the
            // measurement read and support for the sensor type.
            return IsSensorCommissioned() &&
                _clearFlags.Contains(FirmwareUpdateClearFlag.NameplateData) &&
                _cachedMeasurementResult?.Nameplate != null &&
                _writeNameplateUseCase.IsSupported(_parameters.SensorInfo.SensorTypeKey);
        }

        /// <inheritdoc />
        void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess(string sensorIdentifier)
        {
            _firmwareUpdateFlow.Next();
        }

        /// <inheritdoc />
        void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Write_Nameplate", message);
        }

        /// <summary>
        /// Restore Sensor Config
        /// </summary>
        public async void RestoreSensorConfig()
        {
            // Writes the merged config built by the second config read.
            UpdateStatusText = Localization.GetString("FirmwareUpdate_WritingSensorConfig");
            UpdateState = UpdateFirmwareState.WritingSensorConfig;

            await _writeSensorConfigUseCase.ExecuteAsync(
                new WriteSensorConfigUseCase.Parameter
                {
                    Asset = _parameters?.Asset,
                    WithoutAsset = _parameters?.WithoutAsset,
                    SensorConfig = _sensorConfigToBeWritten,
                    ShowPopups = false,
                    AutoConnectionClose = false
                }, this);
        }

        /// <summary>
        /// Should Restore Sensor Config or not?
        /// </summary>
        private bool IsRestoreConfigRequired()
        {
            // A restore needs the post-update config read to have produced a merged config, and
            // the same conditions as the reads.
            return _sensorConfigToBeWritten != null &&
                IsReadConfigRequired() &&
                _writeSensorConfigUseCase.IsSupported(_parameters.SensorInfo.SensorTypeKey);
        }

        /// <inheritdoc />
        void WriteSensorConfigUseCase.ICallback.OnWriteConfigSuccess(SensorFeatureRequest configFeature)
        {
            _firmwareUpdateFlow.Next();
        }

        /// <inheritdoc />
        void WriteSensorConfigUseCase.ICallback.OnWriteConfigFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_Write_SensorConfig", message);
        }

        /// <summary>
        /// Restore Time
        /// </summary>
        private async void RestoreTime()
        {
            UpdateStatusText = Localization.GetString("FirmwareUpdate_WritingTime");
            UpdateState = UpdateFirmwareState.WritingTime;

            // No time value is passed; the use case supplies what it writes.
            await _writeTimeUseCase.ExecuteAsync(new WriteTimeUseCase.Parameter()
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                ShowPopups = false,
                AutoConnectionClose = false
            }, this);
        }

        /// <summary>
        /// Should Restore Time or not
        /// </summary>
        private bool IsRestoreTimeRequired()
        {
            // Time is restored only when the clear flags contain Time and the sensor type supports
            // writing it.
            return _clearFlags.Contains(FirmwareUpdateClearFlag.Time) &&
               _writeTimeUseCase.IsSupported(_parameters.SensorInfo.SensorTypeKey);                
        }

        /// <inheritdoc />
        void WriteTimeUseCase.ICallback.OnWriteTimeSuccess()
        {
            _firmwareUpdateFlow.Next();
        }

        /// <inheritdoc />
        void WriteTimeUseCase.ICallback.OnWriteTimeFail()
        {
            ShowRetryPopup("Dialog_Title_Retry_Write_Time", null);
        }

        /// <summary>
        /// Read SensorValues
        /// </summary>
        private async void ReadSensorValues()
        {
            UpdateStatusText = Localization.GetString("Text_ReadingSensorValues");
            UpdateState = UpdateFirmwareState.ReadSensorValues;

            // Reads values from the updated sensor; IsSensorReset is false here.
            await _readSensorValuesUseCase.ExecuteAsync(
                new ReadSensorValuesUseCase.Parameter
                {
                    Asset = _parameters.Asset,
                    WithoutAsset = _parameters.WithoutAsset,
                    AutoConnectionClose = false,
                    ShowPopups = false,
                    IsSensorReset = false
                }, this);
        }

        /// <inheritdoc />
        void ReadSensorValuesUseCase.ICallback.OnReadSensorValuesSuccess(ReadSensorValues.Result result)
        {
            // A null feature set leaves the field as it was, so IsUploadSensorValuesRequired can
            // skip the upload.
            if(result.SensorFeatures != null)
                _sensorFeatureRequest = result.SensorFeatures;
            _firmwareUpdateFlow.Next();
        }

        /// <inheritdoc />
        void ReadSensorValuesUseCase.ICallback.OnReadSensorValuesFail(string message)
        {
            ShowRetryPopup("Dialog_Title_Retry_ReadingSensorValues", message);
        }

        /// <summary>
        /// Upload Sensor Values
        /// </summary>
        private async void UploadSensorValues()
        {
            UpdateStatusText = Localization.GetString("Text_UploadingSensorValues");
            UpdateState = UpdateFirmwareState.UploadSensorValues;

            // Without an asset a new GUID is used as UniqueId, and the features come from the
            // preceding sensor value read.
            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _parameters.Asset,
                WithoutAsset = _parameters.WithoutAsset,
                FeatureRequest = new SensorFeatureRequest
                {
                    UniqueId = _parameters?.Asset?.UniqueID ?? Guid.NewGuid().ToString(),
                    SensorIdentifier = _parameters?.SensorInfo.DeviceID,
                    Features = _sensorFeatureRequest.Features
                }
            }, this);
        }

        /// <summary>
        /// Should Upload Sensor Values or not?
        /// </summary>
        private bool IsUploadSensorValuesRequired()
        {
            // The upload runs only when a feature set was read.
            return _sensorFeatureRequest != null;
        }

        /// <inheritdoc />
        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            _firmwareUpdateFlow.Next();
        }

        /// <inheritdoc />
        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            // The error's message is shown as the failure detail in the retry dialog.
            ShowRetryPopup("Dialog_Title_Retry_UploadingSensorValues", error.Message);
        }

        /// <summary>
        /// Show Flow retry popup
        /// </summary>
        /// <param name="titleKey">Title key</param>
        /// <param name="skipIfCancel">``true`` if do nothing if user cancels the retry popup</param>
        private void ShowRetryPopup(string titleKey, string failMessage = null, bool skipIfCancel = false)
        {
            // After the user cancels, failures show no dialog, so the flow neither goes on nor
            // retries from here.
            if (!_isCancelled)
            {
                // The default message key is built from the sensor type key, and the later checks
                // override it by stage: rebooting after the write, then an unconfirmed version,
                // then a confirmed update, which always wins.
                string messageKey = $"Dialog_Description_Retry_{_parameters.SensorInfo.SensorTypeKey}";

                if (_writeFwDone && !_bootAfterWriteFwDone)
                    messageKey = "FirmwareUpdate_RetryMessageAfterRebootFail";

                // Example: the reboot after the write finished and the read version differs from
                // the target, so the message after FW upload is chosen.
                if (_bootAfterWriteFwDone && _fwUpdateConfirmed == false)
                    messageKey = "FirmwareUpdate_RetryMessageAfterFwUpload";

                if (_fwUpdateConfirmed == true)
                    messageKey = "FirmwareUpdate_RetryMessageAfterConfirmed";

                // Dialog: Failed with Retry/Cancel
                _firmwareUpdateFlow.ShowRetryDialog(Popup, Localization, titleKey, messageKey, failMessage, skipIfCancel);
            }
        }

        private void OnFlowCompleted()
        {
            CompleteFlow();
        }

        /// <summary>
        /// A fail reason that is not a string becomes null, so the generic failure text is shown.
        /// </summary>
        private void OnFlowBroken(object failReason)
        {
            CompleteFlow(failReason as string);
        }

        private async void CompleteFlow(string message = null)
        {
            if (!_isCancelled)
            {
                // Success requires a finished firmware write, a version check that did not fail
                // and a trend erase that did not fail; for example, written, confirmed and erase
                // skipped (null) counts as success, while a broken flow before the write counts as
                // failure.
                bool isSuccess = _writeFwDone && _fwUpdateConfirmed != false && _eraseTrendDone != false;
                string title;

                if (isSuccess)
                {
                    // The result is stored on the shared Parameters so the caller can read it
                    // after the page closes.
                    _parameters.IsSuccessfulResult = true;
                    title = Localization.GetString("FirmwareUpdate_SuccessTitle");
                    message = Localization.GetString("FirmwareUpdate_Success");
                }
                else
                {
                    title = Localization.GetString("FirmwareUpdate_FailTitle");
                    // A fail reason passed in, such as the version-mismatch text, is kept; only an
                    // empty one is replaced by the generic text.
                    if (string.IsNullOrEmpty(message))
                        message = Localization.GetString("FirmwareUpdate_Fail");
                }

                await Popup.ShowMessageAsync(
                    title,
                    message,
                    null,
                    null,
                    r =>
                    {
                        // Returns to the asset list only when that was requested and the update
                        // succeeded; otherwise it goes back one page.
                        if (_parameters.GoBackToHomePage && isSuccess)
                            Navigation.ReturnPageAsync<IAssetListPage>(true);
                        else
                            Navigation.GoBackAsync();
                    });
            }
        }

        /// <summary>
        /// Post Firmware Version
        /// </summary>
        private async Task PostFirmwareVersionAsync(string firmwareVersion)
        {
            // No callback is passed, so the steps that await this method continue once the post
            // task completes.
            UpdateStatusText = Localization.GetString("FirmwareUpdate_Uploading");
            UpdateState = UpdateFirmwareState.Uploading;

            await _postFirmwareVersionUseCase.ExecuteAsync(new PostFirmwareVersionUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                FirmwareVersion = firmwareVersion
            });
        }

        /// <summary>
        /// Read Firmware Version
        /// </summary>
        private async Task ReadFirmwareVersionAsync()
        {
            // Shared by the pre-write read and the post-write check; the results arrive in
            // OnFirmwareVersionReadSuccess or OnFirmwareVersionReadFail.
            UpdateStatusText = Localization.GetString("FirmwareUpdate_ReadingFirmware");

            await _readFirmwareVersionUseCase.ExecuteAsync(new ReadFirmwareVersionUseCase.Parameter
            {
                Asset = _parameters?.Asset,
                WithoutAsset = _parameters?.WithoutAsset,
                AutoConnectionClose = false,
                ShowPopups = false
            }, this);
        }

        /// <summary>
        /// Bindable properties stored through the base class Get and Set, which the steps update to
        /// drive the page.
        /// </summary>
        public double UpdateProgressPercentage
        {
            get => Get<double>();
            set => Set(value);
        }

        public string UpdateStatusText
        {
            get => Get<string>();
            set => Set(value);
        }

        public UpdateFirmwareState UpdateState
        {
            get => Get<UpdateFirmwareState>();
            set => Set(value);
        }

        public SensorType SensorType
        {
            get => Get<SensorType>();
            set => Set(value);
        }

        private bool IsCancelAllowed()
        {
            // Only pump sensors are restricted: a parsed version from 8.1 to 8.5 inclusive, such
            // as 8.3, forbids cancelling, while 8.6 or any other asset type allows it.
            if (_parameters.SensorInfo.SensorTypeKey.AssetType == AssetTypeId.Pump)
            {
                var firmwareVersion = _parameters?.SensorInfo?.FirmwareVersion;
                var firmwareVersionDouble = ParseUtils.ParseDouble(firmwareVersion);

                var allowCancelOnlyForExactVersions = firmwareVersionDouble <= 8.5 && firmwareVersionDouble >= 8.1;

                return !allowCancelOnlyForExactVersions;
            }

            return true;
        }

        private bool IsSensorCommissioned()
        {
            // A sensor counts as commissioned when it has an Asset; sensors given only as
            // WithoutAsset skip measurements, the version match and the nameplate restore.
            return _parameters.Asset != null;
        }

        /// <summary>
        /// Navigation data for this page, and also how the outcome is passed back through
        /// IsSuccessfulResult.
        /// </summary>
        public class Parameters
        {
            public ISensorInformation WithoutAsset { get; set; }

            public AssetExtendedResponse Asset { get; set; }

            /// <summary>
            /// Common placeholder for active sensor, does not require outside initialization
            /// </summary>
            public ISensorInformation SensorInfo => (Asset ?? (ISensorInformation)WithoutAsset);

            /// <summary>
            /// ``true`` if we need to go to Sensor Home Screen after the FW update process
            /// </summary>
            public bool GoBackToHomePage { get; set; }

            /// <summary>
            /// ``true`` if FW update process is successful
            /// </summary>
            public bool IsSuccessfulResult { get; set; }
        }
    }
}
