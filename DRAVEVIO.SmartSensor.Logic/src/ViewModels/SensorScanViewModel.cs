/*
 * Drives a page that scans for nearby sensors over a 30-second window and lists them. The device
 * the user picks, or one read from a QR code, goes to a scenario that decides what pairing means.
 * The scenario is chosen in OnCreate from the navigation parameters. It supplies the scan rules,
 * whether QR pairing is offered, and a follow-up use case whose success or failure callbacks
 * either finish the flow or restart scanning. _pairingDevice and its IsPairing flag let the
 * lifecycle calls leave a running pairing alone; StartScanning clears them, and so do the
 * scenarios on success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Gateway;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Receives scan events itself as the ScanSensorsUseCase callback and hosts the scenario
    /// classes below.
    /// </summary>
    public class SensorScanViewModel : CompositePageBaseViewModel<ScanSensorScenario, ISensorScanScenario>, ScanSensorsUseCase.ICallback
    {
        /// <summary>
        /// Length of the scan window. When it ends with nothing listed and no device being paired,
        /// scanning stops and the not-found state shows.
        /// </summary>
        private static readonly TimeSpan _sensorScanningTime = TimeSpan.FromSeconds(30);
        private readonly AssetRepository _assetRepository;

        /// <summary>
        /// Commissioning rules tried in order to pull a sensor id out of a scanned QR code. The
        /// first rule that yields a non-null id also supplies the sensor type key.
        /// </summary>
        private readonly IEnumerable<ISensorCommissioning> _sensorCommissionings;
        private readonly ScanSensorsUseCase _scanSensorUseCase;
        /// <summary>
        /// Device currently handed to a scenario for pairing, or null when there is none. While its
        /// IsPairing is true, OnStart and OnStop leave scanning untouched.
        /// </summary>
        private DeviceModel _pairingDevice;
        /// <summary>
        /// One-shot timer for the scan window. It is cancelled on every stop and replaced on every
        /// start, so only one is pending.
        /// </summary>
        private Timer _scanTimer;
        /// <summary>
        /// Navigation data from OnCreate. Scenarios also write results onto it
        /// (SelectedDeviceResult, IsSensorDataChanged). Because it is the same object the caller
        /// passed in, the caller can read those results after going back.
        /// </summary>
        private ScanSensorParameters _scanSensorParameters;
        /// <summary>
        /// Sensor ids already registered for the organization, loaded on the first OnStart and then
        /// reused. Most scenarios pass them as FilterOutSensorIds; the master-slave scenario passes
        /// them as RequestedSensorIds.
        /// </summary>
        private IEnumerable<string> _commissionedSensorIds;

        public SensorScanViewModel(ScanSensorsUseCase scanSensorsUseCase, AssetRepository assetRepository,
            IEnumerable<ISensorScanScenario> scenarios, IEnumerable<ISensorCommissioning> sensorCommissionings)
            : base(scenarios)
        {
            _scanSensorUseCase = scanSensorsUseCase;
            _assetRepository = assetRepository;
            _sensorCommissionings = sensorCommissionings;

            // Created empty here, so the scan callbacks and the gateway scenario can rely on it
            // being non-null.
            NearbyDevices = new ObservableCollection<DeviceModel>();
            CreateCommand(CmdRescan);
            CreateCommand<DeviceModel>(CmdPair);
            CreateCommand(CmdPairByQRCodeAsync);
        }

        #region Properties

        /// <summary>
        /// Bound list of discovered devices. Entries are matched by Name, so two devices sharing a
        /// name share one entry.
        /// </summary>
        public ObservableCollection<DeviceModel> NearbyDevices
        {
            get => Get<ObservableCollection<DeviceModel>>();
            set => Set(value);
        }

        public bool IsScanning { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// Set only when the scan window elapses with no device listed and none pairing. It is
        /// cleared on each new scan and on scan errors.
        /// </summary>
        public bool ShowSensorNotFound { get => Get<bool>(); set => Set(value); }

        public string Title { get => Get<string>(); set => Set(value); }

        public bool ShowPairByQr { get => Get<bool>(); set => Set(value); }

        public ScanSensorScenario ScenarioType { get => Get<ScanSensorScenario>(); set => Set(value); }

        #endregion Properties

        #region Life Cycle

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _scanSensorParameters = navigationData as ScanSensorParameters;
            // The scenario has to be selected before GetScenario is used below and in OnStart.
            SetCurrentScenario(_scanSensorParameters.Scenario);
            ScenarioType = _scanSensorParameters.Scenario;
            // Falls back to a localized default title when the parameters carry none.
            Title = _scanSensorParameters?.Title ?? Localization.GetString("Title_SelectSensor");
            ShowPairByQr = GetScenario().ShowPairByQr;
        }

        public override async void OnStart()
        {
            base.OnStart();
            // The repository is queried only while no list is cached; later OnStart calls reuse
            // the first result.
            if (_commissionedSensorIds == null)
                _commissionedSensorIds = await _assetRepository.GetSensorIdentifiersAsync(SessionStore?.AuthSession?.OrganizationID);

            // Runs after the ids are loaded, and StartScanning below builds its scan rules from
            // them.
            GetScenario().OnStart();
            // While a device is flagged as pairing, scanning is not restarted, because
            // StartScanning would also clear that pairing.
            if (_pairingDevice?.IsPairing != true)
                StartScanning();
        }

        public override void OnStop()
        {
            base.OnStop();
            // Same guard: a stop while pairing skips StopScanning and leaves the scan state as the
            // pairing step set it.
            if (_pairingDevice?.IsPairing != true)
                StopScanning();
        }

        #endregion Life Cycle

        #region Commands

        /// <summary>
        /// Restarts the scan window and, through StartScanning, drops any device that was being
        /// paired.
        /// </summary>
        private void CmdRescan()
        {
            StartScanning();
        }

        /// <summary>
        /// Null selections are ignored. Otherwise the device is stored before StopScanning, so that
        /// StopScanning flags it as pairing; then the scenario takes over.
        /// </summary>
        private void CmdPair(DeviceModel device)
        {
            if (device != null)
            {
                _pairingDevice = device;
                StopScanning();
                GetScenario().Execute(device);
            }
        }

        private async Task CmdPairByQRCodeAsync()
        {
            await ReadSensorIdByQrCodeAsync();
        }

        #endregion Commands

        #region ScanSensorsUseCase.ICallback

        /// <summary>
        /// Called by the scan use case. The work is posted to the main thread because it changes
        /// the bound NearbyDevices collection.
        /// </summary>
        public void OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType)
        {
            TaskUtils.InvokeOnMainThread(() =>
                {
                    // The lookup by name decides between updating an existing entry and adding a
                    // new one.
                    DeviceModel nearbyDevice = NearbyDevices.FirstOrDefault(x => x.Name == sensorDevice.Name);
                    switch (changeType)
                    {
                        case SensorStautusChangeType.Discovered:
                        // Discovered and Updated are handled alike. An already-listed device only
                        // gets its range refreshed from the signal strength. An unlisted one goes
                        // through the type filter in AddNearbyDevice.
                        case SensorStautusChangeType.Updated:
                            {
                                if (nearbyDevice != null)
                                    nearbyDevice.Range = SensorDataUtils.GetSensorRangeFrom((float)sensorDevice.SignalStrength);
                                else
                                    AddNearbyDevice(sensorDevice);
                                break;
                            }
                        // A device reported as gone is removed if it is listed; unknown devices
                        // are ignored.
                        case SensorStautusChangeType.Exits:
                            {
                                if (nearbyDevice != null)
                                    NearbyDevices.Remove(nearbyDevice);
                                break;
                            }
                    }
                }
            );
        }

        /// <summary>
        /// On a scan error the scanning indicator turns off without showing the not-found state.
        /// </summary>
        public void OnScanError(ScanError error)
        {
            IsScanning = false;
            ShowSensorNotFound = false;
        }

        /// <summary>
        /// Adds a device only if it passes the type filter from the parameters, and a null or empty
        /// filter lets every device through. With a filter, the device's type key must resolve and
        /// be in the list. For example, with a filter of type A only, a type-A device is added,
        /// while a type-B device or one whose type cannot be resolved is not.
        /// </summary>
        private void AddNearbyDevice(Device device)
        {
            var filterSensorTypeKeys = _scanSensorParameters?.FilterBySensorTypes;
            SensorType? sensorType = SensorTypeUtils.GetSensorTypeKey(device)?.SensorType;
            if (filterSensorTypeKeys == null || !filterSensorTypeKeys.Any() || (sensorType.HasValue && filterSensorTypeKeys.Contains(sensorType.Value)))
            {
                NearbyDevices.Add(new DeviceModel(device));
            }
        }

        #endregion ScanSensorsUseCase.ICallback

        #region QR Code

        /// <summary>
        /// Pauses scanning behind a progress popup and opens the barcode page; the result comes
        /// back later through OnQrScanEnd.
        /// </summary>
        private async Task ReadSensorIdByQrCodeAsync()
        {
            await Popup.ShowProgressAsync();

            StopScanning();

            // Without camera permission the scan simply resumes, and StartScanning hides the
            // progress popup itself.
            if (await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
            {
                // Manual entry on the barcode page is capped at 8 characters.
                await Navigation.GoPageAsync<IBarcodeScanPage>(new BarcodeScanParameters
                {
                    Title = Localization.GetString("Title_SerialNumber"),
                    HintText = Localization.GetString("Text_SensorSerialNumberBarcode"),
                    ScanEndAction = OnQrScanEnd,
                    ManualInputSettings = new ManualInputSettings
                    {
                        MaxLength = 8,
                        Placeholder = Localization.GetString("Title_SerialNumber")
                    }
                });
            }
            else
            {
                StartScanning();
            }
            await Popup.HideProgressAsync();
        }

        /// <summary>
        /// Called by the barcode page with the text it read. Each commissioning rule is tried in
        /// order, and the search stops at the first non-null id. sensorIdFromQR then holds that id,
        /// or the null from the last rule tried when none matched.
        /// </summary>
        private async void OnQrScanEnd(string qrCode)
        {
            string sensorIdFromQR = null;
            var commissioningRule = _sensorCommissionings.FirstOrDefault(p =>
            {
                sensorIdFromQR = p.GetSensorIdFromQrCode(qrCode);
                return sensorIdFromQR != null;
            });

            // A rule that returns an empty string still ends the search, but it is treated like no
            // match, so the error message appears. When an id is found, commissioningRule is the
            // rule that produced it.
            if (!string.IsNullOrEmpty(sensorIdFromQR))
                PairSensorBySensorId(sensorIdFromQR, commissioningRule.Key);
            else
                await Popup.ShowMessageAsync(Localization.GetString("Error_QRNoValidDeviceId"), isRequired: true);

            // Leaves the barcode page in both the success and the error case.
            await Navigation.GoBackAsync();
        }

        /// <summary>
        /// Pairs without a scan result, using the id and the type key from the matching QR rule.
        /// </summary>
        private void PairSensorBySensorId(string sensorId, SensorTypeKey sensorTypeKey)
        {
            // A device entered by QR has no signal reading, so it gets a fixed Medium range.
            _pairingDevice = new DeviceModel(sensorId, sensorTypeKey)
            {
                Range = SensorRange.Medium
            };
            // Flags the new device as pairing before CmdPair, which then stores it, stops scanning
            // and hands it to the scenario.
            StartPairingIfNecessary();
            CmdPair(_pairingDevice);
        }

        #endregion QR Code

        #region Private Scanning

        /// <summary>
        /// Starts a fresh scan with the current scenario's rules. It drops any pairing device
        /// first, so a scenario's failure callback that calls it returns the page to a plain
        /// scanning state.
        /// </summary>
        internal async void StartScanning()
        {
            await Popup.HideProgressAsync();
            IsScanning = true;
            ShowSensorNotFound = false;
            StopPairingIfNecessary();
            // The timer below is started only after this call is awaited, so the 30 seconds count
            // from that point.
            await _scanSensorUseCase.ExecuteAsync(GetScenario().GetScanRules(), this);
            // Cancels any previous window, so a rescan does not leave two timers running.
            _scanTimer?.Cancel();
            _scanTimer = TimerUtils.StartTimer(_sensorScanningTime, () =>
             {
                 // After 30 seconds, stops and shows not-found only if nothing is listed and no
                 // device was picked. Otherwise the scan is left running with no further timeout.
                 if (!NearbyDevices.Any() && _pairingDevice == null)
                 {
                     StopScanning();
                     ShowSensorNotFound = true;
                 }
                 return false;//Execute just once
             });
        }

        /// <summary>
        /// Marks a pending device as pairing, which is what makes OnStart and OnStop skip scanning;
        /// with no pending device, pairing is unaffected.
        /// </summary>
        private void StopScanning()
        {
            IsScanning = false;
            _scanTimer?.Cancel();

            StartPairingIfNecessary();
            // The Stop task is discarded rather than awaited.
            _ = _scanSensorUseCase.Stop();
        }

        private void StartPairingIfNecessary()
        {
            if (_pairingDevice != null)
                _pairingDevice.IsPairing = true;
        }

        /// <summary>
        /// Clears the pairing flag and forgets the device, so the next OnStart restarts scanning.
        /// Scenarios call it when their flow succeeds.
        /// </summary>
        internal void StopPairingIfNecessary()
        {
            if (_pairingDevice != null)
            {
                _pairingDevice.IsPairing = false;
                _pairingDevice = null;
            }
        }

        #endregion Private Scanning

        #region Scan Sensor Scenarios

        /// <summary>
        /// Pairs a sensor for an asset. The setup use case prepares commissioning and, on success,
        /// the page moves on to the asset info page.
        /// </summary>
        private class AddAssetScenario : ViewModelScenarioBase<SensorScanViewModel>, ISensorScanScenario, SetupSensorForCommissioningUseCase.ICallback
        {
            private readonly SetupSensorForCommissioningUseCase _setupSensorForCommissioningUseCase;
            /// <summary>
            /// True after navigating to the asset info page. The next OnStart stops the setup use
            /// case and resets the flag.
            /// </summary>
            private bool _isNavigatedToAddAsset;

            public ScanSensorScenario Key => ScanSensorScenario.AddAsset;

            /// <summary>
            /// The only scenario that offers pairing by QR code.
            /// </summary>
            bool ISensorScanScenario.ShowPairByQr => true;

            public AddAssetScenario(SetupSensorForCommissioningUseCase setupSensorForCommissioningUseCase)
            {
                _setupSensorForCommissioningUseCase = setupSensorForCommissioningUseCase;
            }

            /// <summary>
            /// Passes the device name and type key to the setup use case, together with the asset
            /// held in the navigation parameters.
            /// </summary>
            async void ISensorScanScenario.Execute(DeviceModel device)
            {
                await _setupSensorForCommissioningUseCase.ExecuteAsync(new SetupSensorForCommissioningUseCase.Parameters
                {
                    Sensor = new SensorInformation
                    {
                        DeviceID = device.Name,
                        SensorTypeKey = device.SensorTypeKey
                    },
                    ExistingAsset = VM._scanSensorParameters.AssetCurrent
                }, this);
            }

            ScanSensorsUseCase.Parameters ISensorScanScenario.GetScanRules()
                => new ScanSensorsUseCase.Parameters
                {
                    FilterOutSensorIds = VM._commissionedSensorIds,
                    ShowMessages = true
                };

            void ISensorScanScenario.OnStart()
            {
                if (_isNavigatedToAddAsset)
                {
                    _isNavigatedToAddAsset = false;
                    _setupSensorForCommissioningUseCase.Stop();
                }
            }

            /// <summary>
            /// Pairing state is cleared before navigating, so the view model no longer holds the
            /// device.
            /// </summary>
            void SetupSensorForCommissioningUseCase.ICallback.OnSetupSensorForCommissioningSuccess(CommissioningParameters result)
            {
                VM.StopPairingIfNecessary();
                GoAddAssetPage(result);
            }
            void SetupSensorForCommissioningUseCase.ICallback.OnSetupSensorForCommissioningFail()
            {
                // On failure the page drops the device and scans again.
                VM.StartScanning();
            }

            private async void GoAddAssetPage(CommissioningParameters navigationData)
            {
                _isNavigatedToAddAsset = true;
                await VM.Navigation.GoPageAsync<ISetAssetInfoPage>(navigationData);
            }
        }

        /// <summary>
        /// Writes the current asset's nameplate data to a sensor picked without an asset, and hands
        /// that device back to the caller.
        /// </summary>
        private class AdvancedMeasurementScenario : ViewModelScenarioBase<SensorScanViewModel>, ISensorScanScenario, WriteNameplateUseCase.ICallback
        {
            private readonly WriteNameplateUseCase _writeNameplateUseCase;
            private DeviceModel _device;

            public ScanSensorScenario Key => ScanSensorScenario.AdvancedMeasurement;

            bool ISensorScanScenario.ShowPairByQr => false;

            public AdvancedMeasurementScenario(WriteNameplateUseCase writeNameplateUseCase)
            {
                _writeNameplateUseCase = writeNameplateUseCase;
            }

            async void ISensorScanScenario.Execute(DeviceModel device)
            {
                // Kept so the success callback can report which device was written.
                _device = device;
                await VM.Popup.ShowProgressAsync();
                // The connection is left open and the use case's own popups are off; this scenario
                // shows its own progress and messages.
                await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
                {
                    WithoutAsset = new SensorInformation
                    {
                        DeviceID = device.Name,
                        SensorTypeKey = device.SensorTypeKey
                    },
                    Nameplate = new NameplateData(VM._scanSensorParameters.AssetCurrent.AssetProperties),
                    AutoConnectionClose = false,
                    ShowPopups = false
                }, this);
            }

            ScanSensorsUseCase.Parameters ISensorScanScenario.GetScanRules() =>
                new ScanSensorsUseCase.Parameters
                {
                    FilterOutSensorIds = VM._commissionedSensorIds,
                    ShowMessages = true
                };

            void ISensorScanScenario.OnStart()
            {
            }

            async void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess(string sensorIdentifier)
            {
                // The caller reads the chosen device from the shared parameters after going back.
                VM._scanSensorParameters.SelectedDeviceResult = _device;
                await VM.Navigation.GoBackAsync();
                await VM.Popup.HideProgressAsync();
                VM.StopPairingIfNecessary();
            }

            async void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
            {
                await VM.Popup.ShowMessageAsync(VM.Localization.GetString("Text_Error"), VM.Localization.GetString("Text_WriteNameplateHandHeldFail"),
                    confirmText: VM.Localization.GetString("Button_OK"));
                // StartScanning also hides the progress popup shown in Execute.
                VM.StartScanning();
            }
        }

        /// <summary>
        /// Lists gateways and labels each with a commission status taken from the organization's
        /// gateway list, then commissions the one that is picked.
        /// </summary>
        private class CommissionGatewayScenario : ViewModelScenarioBase<SensorScanViewModel>, ISensorScanScenario, SetupCommissionGatewayUseCase.ICallback
        {
            private readonly SetupCommissionGatewayUseCase _setupCommissionGatewayUseCase;
            private readonly GetAllGatewaysInfoUseCase _getAllGatewaysInfoUseCase;
            private bool _init;
            private IEnumerable<UserDeviceResponse> _gateways;

            public CommissionGatewayScenario(SetupCommissionGatewayUseCase setupCommissionGatewayUseCase, GetAllGatewaysInfoUseCase getAllGatewaysInfoUseCase)
            {
                _setupCommissionGatewayUseCase = setupCommissionGatewayUseCase;
                _getAllGatewaysInfoUseCase = getAllGatewaysInfoUseCase;
            }

            public ScanSensorScenario Key => ScanSensorScenario.CommissionGateway;

            bool ISensorScanScenario.ShowPairByQr => false;

            /// <summary>
            /// On the first start only, subscribes to list changes, shows the intro message, loads
            /// all gateways and labels the devices already listed. Devices added while the intro or
            /// the load is pending are covered by the final InitializeStatus call over the whole
            /// list.
            /// </summary>
            async void ISensorScanScenario.OnStart()
            {
                if (!_init)
                {
                    _init = true;
                    VM.NearbyDevices.CollectionChanged += OnNearbyDevicesChanged;
                    await VM.Popup.ShowMessageAsync(VM.Localization.GetString("MenuItem_CommissionGateway"), VM.Localization.GetString("CommissionGateway_Intro"));
                    _gateways = await _getAllGatewaysInfoUseCase.ExecuteAsync();
                    InitializeStatus(VM.NearbyDevices);
                }
            }

            void ISensorScanScenario.Execute(DeviceModel device)
            {
                _setupCommissionGatewayUseCase.ExecuteAsync(new SetupCommissionGatewayUseCase.Parameter
                {
                    GatewayInfo = new SensorInformation
                    {
                        DeviceID = device.Name,
                        SensorTypeKey = device.SensorTypeKey
                    }
                }, this);
            }

            /// <summary>
            /// There is no FilterOutSensorIds, so already commissioned gateways stay in the list
            /// and are labelled instead of hidden.
            /// </summary>
            ScanSensorsUseCase.Parameters ISensorScanScenario.GetScanRules()
                => new ScanSensorsUseCase.Parameters
                {
                    ShowMessages = true
                };

            void SetupCommissionGatewayUseCase.ICallback.OnSetupCommissionGatewaySuccess(CommissioningParameters result)
            {
                VM.StopPairingIfNecessary();
                VM.Navigation.GoPageAsync<ISetAssetInfoPage>(result);
            }
            void SetupCommissionGatewayUseCase.ICallback.OnSetupCommissionGatewayFail(string error)
            {
                VM.StartScanning();
            }

            /// <summary>
            /// Only additions get labelled; replaced or reset items are left as they are.
            /// </summary>
            private void OnNearbyDevicesChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                    InitializeStatus(e.NewItems.OfType<DeviceModel>());
            }

            /// <summary>
            /// Does nothing until the gateway list has loaded. A device counts as commissioned when
            /// a gateway with the same DeviceUid has a non-null OrganizationId. A missing gateway
            /// or a null organization gives NotCommissioned.
            /// </summary>
            private void InitializeStatus(IEnumerable<DeviceModel> devices)
            {
                if (_gateways != null)
                {
                    foreach(var device in devices)
                    {
                        var organizationId = _gateways.FirstOrDefault(p => p.DeviceUid == device.Name)?.OrganizationId;
                        device.CommissionStatus = organizationId == null ? CommissionStatus.NotCommissioned : CommissionStatus.Commissioned;
                    }
                }
            }
        }

        /// <summary>
        /// Picks a sensor for a firmware update, and asks the use case to go back to the home page
        /// afterwards.
        /// </summary>
        private class FirmwareUpdateScenario : ViewModelScenarioBase<SensorScanViewModel>, ISensorScanScenario, SetupSensorForFirmwareUpdateUseCase.ICallback
        {
            private readonly SetupSensorForFirmwareUpdateUseCase _setupSensorForFirmwareUpdateUseCase;

            public ScanSensorScenario Key => ScanSensorScenario.UpdateSensorFirmware;

            bool ISensorScanScenario.ShowPairByQr => false;

            public FirmwareUpdateScenario(SetupSensorForFirmwareUpdateUseCase setupSensorForFirmwareUpdateUseCase)
            {
                _setupSensorForFirmwareUpdateUseCase = setupSensorForFirmwareUpdateUseCase;
            }

            async void ISensorScanScenario.Execute(DeviceModel device)
            {
                await _setupSensorForFirmwareUpdateUseCase.ExecuteAsync(new SetupSensorForFirmwareUpdateUseCase.Parameters
                {
                    WithoutAsset = new SensorInformation
                    {
                        DeviceID = device.Name,
                        SensorTypeKey = device.SensorTypeKey
                    },
                    GoBackToHomePage = true
                }, this);
            }

            ScanSensorsUseCase.Parameters ISensorScanScenario.GetScanRules() =>
                new ScanSensorsUseCase.Parameters
                {
                    FilterOutSensorIds = VM._commissionedSensorIds,
                    ShowMessages = true
                };

            void ISensorScanScenario.OnStart()
            {
            }

            /// <summary>
            /// Success only clears pairing; this callback does no navigation itself.
            /// </summary>
            void SetupSensorForFirmwareUpdateUseCase.ICallback.OnSelectSensorForFirmwareUpdateSuccess()
            {
                VM.StopPairingIfNecessary();
            }
            void SetupSensorForFirmwareUpdateUseCase.ICallback.OnSelectSensorForFirmwareUpdateFail()
            {
                VM.StartScanning();
            }
        }

        /// <summary>
        /// Replaces the current asset's sensor with the one that is picked.
        /// </summary>
        private class ReplaceSensorScenario : ViewModelScenarioBase<SensorScanViewModel>, ISensorScanScenario, ReplaceSensorUseCase.ICallback
        {
            private readonly ReplaceSensorUseCase _replaceSensorUseCase;

            public ScanSensorScenario Key => ScanSensorScenario.ReplaceSensor;

            bool ISensorScanScenario.ShowPairByQr => false;

            public ReplaceSensorScenario(ReplaceSensorUseCase replaceSensorUseCase)
            {
                _replaceSensorUseCase = replaceSensorUseCase;
            }

            async void ISensorScanScenario.Execute(DeviceModel device)
            {
                // Reset before the attempt and set again only on success, so the caller can tell
                // whether the asset's sensor changed.
                VM._scanSensorParameters.IsSensorDataChanged = false;
                await _replaceSensorUseCase.ExecuteAsync(new ReplaceSensorUseCase.Parameters
                {
                    OriginalAsset = VM._scanSensorParameters?.AssetCurrent,
                    NewSensor = new SensorInformation
                    {
                        SensorTypeKey = device.SensorTypeKey,
                        DeviceID = device.Name
                    }
                }, this);
            }

            ScanSensorsUseCase.Parameters ISensorScanScenario.GetScanRules() =>
                new ScanSensorsUseCase.Parameters
                {
                    FilterOutSensorIds = VM._commissionedSensorIds,
                    ShowMessages = true
                };

            void ISensorScanScenario.OnStart()
            {
            }

            /// <summary>
            /// A warning is shown in a message whose closing goes back; without a warning, a
            /// self-hiding success message goes back.
            /// </summary>
            async void ReplaceSensorUseCase.ICallback.OnReplaceSensorSuccess(string warningMessage)
            {
                VM.StopPairingIfNecessary();
                VM._scanSensorParameters.IsSensorDataChanged = true;
                if (!string.IsNullOrEmpty(warningMessage))
                {
                    await VM.Popup.ShowMessageAsync(VM.Localization.GetString("Text_ReplaceSensorSuccess"), warningMessage,
                        closedCallback: r => VM.Navigation.GoBackAsync()
                        );
                }
                else
                {
                    await VM.Popup.ShowSuccessMessageAndAutoHideAsync(VM.Localization.GetString("Text_ReplaceSensorSuccess"),
                            () => VM.Navigation.GoBackAsync());
                }
            }

            async void ReplaceSensorUseCase.ICallback.OnReplaceSensorError(string error)
            {
                // An empty error skips the message, but scanning still restarts.
                if (!string.IsNullOrEmpty(error))
                {
                    await VM.Popup.ShowMessageAsync(VM.Localization.GetString("Text_Error"), error, confirmText: VM.Localization.GetString("Button_OK"));
                }
                VM.StartScanning();
            }
        }

        /// <summary>
        /// Links the current asset as slave to a picked master sensor.
        /// </summary>
        private class SynchronizeMasterSlaveScenario : ViewModelScenarioBase<SensorScanViewModel>, ISensorScanScenario,
            SynchronizeMasterSlaveUseCase.ICallback
        {
            private readonly SynchronizeMasterSlaveUseCase _synchronizeMasterSlaveUseCase;

            public ScanSensorScenario Key => ScanSensorScenario.SyncMasterSlave;

            bool ISensorScanScenario.ShowPairByQr => false;

            public SynchronizeMasterSlaveScenario(SynchronizeMasterSlaveUseCase synchronizeMasterSlaveUseCase)
            {
                _synchronizeMasterSlaveUseCase = synchronizeMasterSlaveUseCase;
            }

            async void ISensorScanScenario.Execute(DeviceModel device)
            {
                VM._scanSensorParameters.IsSensorDataChanged = false;
                await _synchronizeMasterSlaveUseCase.ExecuteAsync(new SynchronizeMasterSlaveUseCase.Parameter()
                {
                    Enable = true,
                    SlaveAsset = VM._scanSensorParameters?.AssetCurrent,
                    MasterSensorIdentifier = device.Name
                }, this);
            }

            /// <summary>
            /// Unlike the other scenarios, the commissioned ids are passed as RequestedSensorIds
            /// rather than filtered out.
            /// </summary>
            ScanSensorsUseCase.Parameters ISensorScanScenario.GetScanRules() =>
                new ScanSensorsUseCase.Parameters
                {
                    RequestedSensorIds = VM._commissionedSensorIds,
                    ShowMessages = true
                };

            void ISensorScanScenario.OnStart()
            {
            }

            /// <summary>
            /// Flags the changed data before going back, so the caller sees it.
            /// </summary>
            async void SynchronizeMasterSlaveUseCase.ICallback.OnSyncMasterSlaveSuccess()
            {
                VM._scanSensorParameters.IsSensorDataChanged = true;
                VM.StopPairingIfNecessary();
                await VM.Navigation.GoBackAsync();
            }

            void SynchronizeMasterSlaveUseCase.ICallback.OnSyncMasterSlaveFail(string message)
            {
                VM.StartScanning();
            }
        }

        #endregion
    }
}
