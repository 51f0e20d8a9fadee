/*
 * Opens Bluetooth LE connections, caches them by device name and negotiates the MTU once per
 * connection. Cache entries are dropped when the radio reports a disconnect. Devices whose config
 * names another transport get a fresh connection with MTU 0 and never touch the radio or the
 * cache. A connect timeout or failure raises its event before the exception reaches the caller.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
    /// <summary>
    /// Keeps one connection per device over the platform's radio.
    /// </summary>
    internal class ConnectionManager : IConnectionManager
    {
        /// <summary>
        /// The default BLE ATT MTU, used when the config requests no size.
        /// </summary>
        private const int DefaultMtu = 23;
        private static readonly TimeSpan ConnectTimeout = TimeSpan.FromSeconds(15);

        private readonly IBleRadio _radio;
        private readonly ConcurrentDictionary<string, DeviceConnection> _connections = new ConcurrentDictionary<string, DeviceConnection>();

        public ConnectionManager(IBleRadio radio)
        {
            _radio = radio;
            _radio.DeviceDisconnected += OnRadioDisconnected;
        }

        public event Action<Device> DeviceDisconnected;
        public event Action<Device> DeviceConnectionFailed;
        public event Action<Device> ConnectionTimeout;

        public async Task<DeviceConnection> GetConnectionAsync(Device device)
        {
            var config = DeviceConfigRegistry.GetConfig(device.DeviceType);
            // A null config falls through to the BLE path.
            if (config != null && config.CommunicationType != CommunicationType.BluetoothLE)
                return new DeviceConnection(device, 0);
            // A cached connection is returned without reconnecting or renegotiating the MTU.
            if (_connections.TryGetValue(device.Name, out var open))
                return open;

            var bleDevice = (IBleDevice)device.DiscoveredDevice;
            using (var timeout = new CancellationTokenSource(ConnectTimeout))
            {
                try
                {
                    await _radio.ConnectAsync(bleDevice, timeout.Token);
                }
                catch (OperationCanceledException) when (timeout.IsCancellationRequested)
                {
                    // The filter counts only cancellation from this method's own 15-second token
                    // as a timeout. Any other cancellation goes to the general handler below,
                    // which raises DeviceConnectionFailed.
                    ConnectionTimeout?.Invoke(device);
                    throw new TimeoutException($"Connecting to {device.Name} timed out");
                }
                catch (Exception)
                {
                    DeviceConnectionFailed?.Invoke(device);
                    throw;
                }
            }
            // With a requested size, the MTU is whatever the radio grants. Without one, it is 23.
            var mtu = config?.RequestedMtuSize is int requested ? await _radio.RequestMtuAsync(bleDevice, requested) : DefaultMtu;
            return _connections[device.Name] = new DeviceConnection(device, mtu);
        }

        public async Task CloseConnectionAsync(Device device)
        {
            // Disconnects only when a cached entry existed, so non-BLE devices and repeated closes
            // do nothing.
            if (_connections.TryRemove(device.Name, out _))
                await _radio.DisconnectAsync((IBleDevice)device.DiscoveredDevice);
        }

        private void OnRadioDisconnected(IBleDevice bleDevice)
        {
            foreach (var connection in _connections.Values)
            {
                // Matches by radio id. TryRemove ensures each entry raises DeviceDisconnected at
                // most once, even if CloseConnectionAsync removes it concurrently.
                if ((connection.Device.DiscoveredDevice as IBleDevice)?.Id == bleDevice.Id && _connections.TryRemove(connection.Device.Name, out _))
                    DeviceDisconnected?.Invoke(connection.Device);
            }
        }
    }
}
