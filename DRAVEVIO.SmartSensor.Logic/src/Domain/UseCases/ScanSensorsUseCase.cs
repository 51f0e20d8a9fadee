/*
 * Runs one continuous scan and passes each device change through a filter to the callback until
 * Stop cancels it. ExecuteAsync first stops any scan already running, then keeps its own token
 * source in _scan, which Stop swaps out atomically so each scan is cancelled once. A failure other
 * than a cancel optionally shows a message and reports ScanFailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Scans for sensors until stopped, reporting each one's status changes. Requested ids limit
    /// the scan to those sensors; filtered-out ids are never reported.
    /// </summary>
    public class ScanSensorsUseCase
    {
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private CancellationTokenSource _scan;

        public ScanSensorsUseCase(IPopupManager popup, ILocalization localization)
        {
            _popup = popup;
            _localization = localization;
        }

        public async Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            Stop();
            // The local copy keeps this run's token even after Stop has cleared _scan.
            var scan = _scan = new CancellationTokenSource();
            // A device passes when there is no requested list or it is on that list, and it is not
            // on the filter-out list; e.g. requested {A, B} with filter-out {B} reports only A.
            bool IsReported(Device device) =>
                (parameters.RequestedSensorIds == null || parameters.RequestedSensorIds.Contains(device.Name))
                && parameters.FilterOutSensorIds?.Contains(device.Name) != true;
            try
            {
                await ConnectivityCoreSdk.Scanner.ScanAsync((device, change) =>
                {
                    if (IsReported(device))
                        callback?.OnScanSensorStatusChanged(device, change);
                }, TimeSpan.FromMilliseconds(parameters.DeviceOutOfRangeTimeoutMilis), scan.Token);
            }
            catch (Exception ex) when (!(ex is OperationCanceledException))
            {
                // Cancellation from Stop is excluded by the exception filter, so a normal stop
                // reports nothing; only other failures get here.
                if (parameters.ShowMessages)
                    await _popup.ShowMessageAsync(_localization.GetString("Text_CommunicatingError"));
                callback?.OnScanError(ScanError.ScanFailed);
            }
        }

        /// <summary>
        /// Returns whether a scan was running.
        /// </summary>
        public bool Stop()
        {
            // Reading and clearing _scan in one step means two concurrent Stop calls cannot both
            // cancel and both return true.
            var scan = Interlocked.Exchange(ref _scan, null);
            scan?.Cancel();
            return scan != null;
        }

        public class Parameters
        {
            public IEnumerable<string> RequestedSensorIds { get; set; }

            public IEnumerable<string> FilterOutSensorIds { get; set; }

            public bool ShowMessages { get; set; }

            /// <summary>
            /// Milliseconds, so the default 10000 is 10 s before a silent device counts as out of
            /// range.
            /// </summary>
            public int DeviceOutOfRangeTimeoutMilis { get; set; } = 10000;
        }

        public interface ICallback
        {
            void OnScanSensorStatusChanged(Device device, SensorStautusChangeType changeType);
            void OnScanError(ScanError error);
        }
    }
}
