/*
 * Scans for nearby sensors while the page is shown, keeping a sorted list of them and a chart of
 * counts per range. OnStart loads, once, the identifiers of sensors already commissioned in the
 * session's organization, then starts the scan use case with this instance as its callback.
 * OnStop, the Start/Stop command and scan errors stop the scan. Each enter, update or exit event
 * is filtered by sensor type and applied to NearbyDevices on the main thread, after which the
 * per-range counts are recomputed. AddSorted with CompareDeviceModel keeps the list ordered by
 * range and then by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Essentials;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningToolset
{
    /// <summary>
    /// Represents the ViewModel for the CommissioningToolsetScanSensorPage.
    /// </summary>
    /// <seealso cref="PageBaseViewModel" />
    public class CommissioningToolsetScanSensorViewModel : PageBaseViewModel, ScanSensorsUseCase.ICallback
    {
        private readonly ScanSensorsUseCase _scanSensorUseCase;
        private readonly AssetRepository _assetRepository;
        /// <summary>
        /// Null until OnStart's repository call finishes. The Start/Stop command won't start a scan
        /// while it is null, and the callback reads it to mark each device as commissioned or not.
        /// </summary>
        private IEnumerable<string> _commissionedSensorIds;

        /// <summary>
        /// IsDeviceFilteredOut excludes the types listed here rather than keeping them.
        /// </summary>
        private readonly SensorType[] _deviceFilterList = SensorTypeUtils.GetGatewayTypes();

        /// <summary>
        /// The three range models are created once and kept in _realChartData; UpdateChartData
        /// changes their Count in place instead of building new models.
        /// </summary>
        public ChartModel CloseRangeSensorsChartModel { get; } = new ChartModel(SensorRange.Close, 0);
        public ChartModel MediumRangeSensorsChartModel { get; } = new ChartModel(SensorRange.Medium, 0);
        public ChartModel FarRangeSensorsChartModel { get; } = new ChartModel(SensorRange.Far, 0);
        private readonly IReadOnlyCollection<ChartModel> _realChartData;
        private readonly IReadOnlyCollection<ChartModel> _blankChartData;

        public ObservableCollection<DeviceModel> NearbyDevices { get => Get<ObservableCollection<DeviceModel>>(); set => Set(value); }

        /// <summary>
        /// Setting this also raises change notifications for the three properties computed from it,
        /// since they have no backing values of their own.
        /// </summary>
        public bool IsScanning
        {
            get => Get<bool>();
            set
            {
                Set(value);
                OnPropertyChanged(nameof(ScanButtonValue));
                OnPropertyChanged(nameof(NoSensorsFoundIsVisible));
                OnPropertyChanged(nameof(ScanningIndicatorIsVisible));
            }
        }

        public string ScanButtonValue => IsScanning
                                        ? Localization.GetString("Text_Stop")
                                        : Localization.GetString("Text_Start");

        /// <summary>
        /// True only when a scan has stopped with nothing found; ScanningIndicatorIsVisible is its
        /// counterpart while a scan is running and has found nothing yet.
        /// </summary>
        public bool NoSensorsFoundIsVisible
        {
            get => !IsScanning
                && !NearbyDevices.HasAny;
        }

        public bool ScanningIndicatorIsVisible
        {
            get => IsScanning
                && !NearbyDevices.HasAny;
        }

        /// <summary>
        /// With no devices this returns a single OutOfRange entry with count 1 in place of three
        /// zero counts, so the bound data always holds one non-zero value.
        /// </summary>
        public IReadOnlyCollection<ChartModel> ChartData
        {
            get
            {
                if (NearbyDevices?.Any() == true)
                {
                    return _realChartData;
                }
                else
                {
                    return _blankChartData;
                }
            }
        }

        public CommissioningToolsetScanSensorViewModel(ScanSensorsUseCase scanSensorsUseCase, AssetRepository assetRepository, ILocalization localization) : base(isLoginRequired: false)
        {
            _scanSensorUseCase = scanSensorsUseCase;
            _assetRepository = assetRepository;

            NearbyDevices = new ObservableCollection<DeviceModel>();

            _realChartData = new List<ChartModel>
            {
                CloseRangeSensorsChartModel,
                MediumRangeSensorsChartModel,
                FarRangeSensorsChartModel
            };

            _blankChartData = new List<ChartModel>
            {
                new ChartModel(SensorRange.OutOfRange, 1, false)
            };

            CreateCommand(CmdStartStopScan);
        }

        #region Over-rides

        /// <summary>
        /// The identifiers are fetched only on the first start and reused on later starts. Scanning
        /// begins only after that fetch is awaited, so callbacks from this scan can read them.
        /// </summary>
        public override async void OnStart()
        {
            base.OnStart();

            if (_commissionedSensorIds == null)
            {
                _commissionedSensorIds = await _assetRepository.GetSensorIdentifiersAsync(SessionStore?.AuthSession?.OrganizationID);
            }

            StartScanning();
        }

        public override void OnStop()
        {
            base.OnStop();

            StopScanning();
        }

        /// <summary>
        /// Toggles the scan; a start request does nothing until the commissioned identifiers have
        /// loaded.
        /// </summary>
        private void CmdStartStopScan()
        {
            if (IsScanning)
            {
                StopScanning();
            }
            else if (_commissionedSensorIds != null)
            {
                StartScanning();
            }
        }

        #endregion Over-rides

        #region ScanSensorsUseCase.ICallback

        void ScanSensorsUseCase.ICallback.OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType)
        {
            // Devices whose type is unresolved or in the excluded list are dropped before any
            // change to the list.
            if (IsDeviceFilteredOut(sensorDevice))
            {
                return;
            }

            TaskUtils.InvokeOnMainThread(() =>
            {
                // A device counts as commissioned when its name appears among the identifiers
                // loaded from the asset repository.
                var commissionStatus = _commissionedSensorIds.Contains(sensorDevice.Name)
                                        ? CommissionStatus.Commissioned
                                        : CommissionStatus.NotCommissioned;

                var alreadyPresentDevice = NearbyDevices.FirstOrDefault(x => x.Name == sensorDevice.Name);

                switch (changeType)
                {
                    case SensorStautusChangeType.Enters:
                        var newDeviceModel = new DeviceModel(sensorDevice) { CommissionStatus = commissionStatus };
                        // AddSorted inserts the new model at its place under CompareDeviceModel,
                        // so the list stays ordered by range and then by name.
                        NearbyDevices.AddSorted(newDeviceModel, Comparer<DeviceModel>.Create((first, second) => CompareDeviceModel(first, second)));
                        break;
                    case SensorStautusChangeType.Updated:
                        if (alreadyPresentDevice != null)
                        {
                            // Only a change of range moves an entry: the old model is removed and
                            // a fresh one is inserted at its sorted position. Signal changes
                            // within the same range leave the list as it is, and updates for
                            // devices not in the list are ignored.
                            var sensorRange = SensorDataUtils.GetSensorRangeFrom((float)sensorDevice.SignalStrength);

                            if (sensorRange != alreadyPresentDevice.Range)
                            {
                                NearbyDevices.Remove(alreadyPresentDevice);
                                var deviceModelToMove = new DeviceModel(sensorDevice) { CommissionStatus = commissionStatus };
                                NearbyDevices.AddSorted(deviceModelToMove, Comparer<DeviceModel>.Create((first, second) => CompareDeviceModel(first, second)));
                            }
                        }

                        break;
                    case SensorStautusChangeType.Exits:
                        // An exit for a device that isn't in the list changes nothing.
                        if (alreadyPresentDevice != null)
                        {
                            NearbyDevices.Remove(alreadyPresentDevice);
                        }

                        break;
                }

                // The counts and the scanning indicator are refreshed after every event, including
                // ignored ones.
                UpdateChartData();
                OnPropertyChanged(nameof(ScanningIndicatorIsVisible));
            });
        }

        #endregion ScanSensorsUseCase.ICallback

        #region ScanSensorsUseCase.ICallback

        /// <summary>
        /// A scan error ends the scan the same way as the Stop command, so IsScanning becomes false
        /// and the button text reverts to Start.
        /// </summary>
        public void OnScanError(ScanError error)
        {
            StopScanning();
        }

        #endregion ScanSensorsUseCase.ICallback

        /// <summary>
        /// The list is cleared and the chart and indicator are refreshed before IsScanning becomes
        /// true. The use case then reports back through this instance's callback methods, with
        /// 15000 passed as the out-of-range timeout.
        /// </summary>
        private async void StartScanning()
        {
            NearbyDevices.Clear();
            OnPropertyChanged(nameof(ScanningIndicatorIsVisible));
            UpdateChartData();
            IsScanning = true;
            await _scanSensorUseCase.ExecuteAsync(new ScanSensorsUseCase.Parameters()
            {
                ShowMessages = true,
                DeviceOutOfRangeTimeoutMilis = 15000
            }, this);
        }

        private void StopScanning()
        {
            IsScanning = false;
            _scanSensorUseCase.Stop();
        }

        private void UpdateChartData()
        {
            if (NearbyDevices?.Any() == true)
            {
                CloseRangeSensorsChartModel.Count = NearbyDevices.Count(c => c.Range == SensorRange.Close);
                MediumRangeSensorsChartModel.Count = NearbyDevices.Count(c => c.Range == SensorRange.Medium);
                FarRangeSensorsChartModel.Count = NearbyDevices.Count(c => c.Range == SensorRange.Far);
            }
            else
            {
                // When the list is empty, the three counts are reset to zero so they don't keep
                // values from an earlier state of the list.
                _realChartData.Foreach(d => d.Count = 0);
            }

            OnPropertyChanged(nameof(ChartData));
        }

        private int CompareDeviceModel(DeviceModel first, DeviceModel second)
        {
            // Devices sort from Close to Far, then OutOfRange last. Within the same range they sort
            // by Name.
            var sortOrder = new List<SensorRange>() { SensorRange.Close, SensorRange.Medium, SensorRange.Far, SensorRange.OutOfRange };
            if (first.Range != second.Range)
            {
                // Example: for a Close device and a Far device the indexes are 0 and 2, so
                // CompareTo returns a negative value and the Close device comes first.
                var firstIndex = sortOrder.IndexOf(first.Range);
                var secondIndex = sortOrder.IndexOf(second.Range);

                return firstIndex.CompareTo(secondIndex);
            }
            else
            {
                return first.Name.CompareTo(second.Name);
            }
        }

        /// <summary>
        /// Returns true when no sensor type can be resolved, so only devices with a known type
        /// outside _deviceFilterList reach the list.
        /// </summary>
        private bool IsDeviceFilteredOut(Device device)
        {
            var sensorTypeKey = SensorTypeUtils.GetSensorTypeKey(device);

            if (sensorTypeKey?.SensorType != null)
            {
                return _deviceFilterList.Contains(sensorTypeKey.SensorType);
            }

            return true;
        }

        /// <summary>
        /// Count is declared with new, hiding the base dictionary's Count, and stores its value
        /// through Get and Set like the view model's properties.
        /// </summary>
        public class ChartModel : ObservableDictionary
        {
            public SensorRange SensorRange { get; set; }

            public new int Count { get => Get<int>(); set => Set(value); }

            public ChartModel(SensorRange sensorRange, int count, bool isVisibleInLegend = true)
            {
                SensorRange = sensorRange;
                Count = count;
            }
        }
    }
}
