using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanning
{
    /// <summary>
    /// Turns the radio's advertisements into recognised devices and their status changes.
    /// </summary>
    public class DeviceScanner
    {
        private readonly IBleRadio _radio;
        private readonly ConcurrentDictionary<string, Device> _known = new ConcurrentDictionary<string, Device>();

        public DeviceScanner(IBleRadio radio)
        {
            _radio = radio;
        }

        /// <summary>
        /// The device of that id as a scan last recognised it; null when no scan has seen it.
        /// </summary>
        public Device GetDevice(string name) => name != null && _known.TryGetValue(name, out var device) ? device : null;

        /// <summary>
        /// Scans until the token is cancelled. A device is Discovered on its first advertisement,
        /// Updated on later ones, Exits when unheard for the out-of-range time, and Enters when
        /// heard again after that.
        /// </summary>
        public async Task ScanAsync(Action<Device, SensorStautusChangeType> onStatusChanged, TimeSpan outOfRangeTimeout, CancellationToken cancellationToken)
        {
            var seen = new ConcurrentDictionary<string, (Device Device, DateTime LastSeen, bool InRange)>();
            void OnAdvertisement(IBleDevice bleDevice)
            {
                var resolved = DeviceConfigRegistry.Resolve(bleDevice);
                if (resolved == null)
                    return;
                var known = seen.TryGetValue(resolved.Name, out var entry);
                var device = known ? entry.Device : _known.GetOrAdd(resolved.Name, resolved);
                device.DiscoveredDevice = bleDevice;
                seen[device.Name] = (device, DateTime.UtcNow, true);
                onStatusChanged(device, !known ? SensorStautusChangeType.Discovered : entry.InRange ? SensorStautusChangeType.Updated : SensorStautusChangeType.Enters);
            }

            var scan = _radio.ScanAsync(OnAdvertisement, cancellationToken);
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(TimeSpan.FromSeconds(1), cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                foreach (var gone in seen.Values.Where(e => e.InRange && DateTime.UtcNow - e.LastSeen > outOfRangeTimeout).ToList())
                {
                    seen[gone.Device.Name] = (gone.Device, gone.LastSeen, false);
                    onStatusChanged(gone.Device, SensorStautusChangeType.Exits);
                }
            }
            await scan;
        }
    }
}
