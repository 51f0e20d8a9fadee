using System;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth
{
    /// <summary>
    /// Reads, writes and listens to the characteristics of one connected device.
    /// </summary>
    public class BluetoothTransporter
    {
        public BluetoothTransporter(DeviceConnection deviceConnection)
        {
            DeviceConnection = deviceConnection;
        }

        /// <summary>
        /// How long a listener waits for a notification when the caller gives no timeout.
        /// </summary>
        public static TimeSpan DefaultTimeout { get; set; } = TimeSpan.FromSeconds(10);

        public DeviceConnection DeviceConnection { get; }

        public int ConnectionMTU => DeviceConnection.Mtu;

        private IBleDevice BleDevice => DeviceConnection.Device.DiscoveredDevice as IBleDevice;

        private static IBleRadio Radio => ConnectivityCoreSdk.BleRadio;

        public Task WriteToCharacteristicAsync(BluetoothAddress address, byte[] data) => Radio.WriteAsync(BleDevice, address.Service, address.Characteristic, data);

        public Task<byte[]> ReadFromCharacteristicAsync(BluetoothAddress address) => Radio.ReadAsync(BleDevice, address.Service, address.Characteristic);

        /// <summary>
        /// Hands each notification to the callback, one at a time and in order, until stopped. When
        /// no notification comes within the timeout the callback gets null; a negative timeout
        /// (Timeout.InfiniteTimeSpan) waits for ever, null waits DefaultTimeout.
        /// </summary>
        public async Task StartListenCharacteristicAsync(BluetoothAddress address, Func<byte[], Task<bool>> callback, TimeSpan? timeout)
        {
            var listening = new Listening(callback, timeout ?? DefaultTimeout);
            if (DeviceConnection.Listenings.TryRemove(address, out var earlier))
                earlier.Stop();
            DeviceConnection.Listenings[address] = listening;
            await Radio.SubscribeAsync(BleDevice, address.Service, address.Characteristic, listening.OnNotification);
            listening.RestartTimer();
        }

        /// <summary>
        /// Stops the listener of the characteristic; the flag is kept for the callers' sake and
        /// changes nothing here.
        /// </summary>
        public async Task StopListenCharacteristicAsync(BluetoothAddress address, bool force)
        {
            if (DeviceConnection.Listenings.TryRemove(address, out var listening))
                listening.Stop();
            await Radio.UnsubscribeAsync(BleDevice, address.Service, address.Characteristic);
        }

        internal class Listening
        {
            private readonly Func<byte[], Task<bool>> _callback;
            private readonly TimeSpan _timeout;
            private readonly SemaphoreSlim _gate = new SemaphoreSlim(1, 1);
            private readonly Timer _timer;
            private volatile bool _stopped;

            public Listening(Func<byte[], Task<bool>> callback, TimeSpan timeout)
            {
                _callback = callback;
                _timeout = timeout;
                _timer = new Timer(_ => _ = DeliverAsync(null));
            }

            public void OnNotification(byte[] data) => _ = DeliverAsync(data);

            public void RestartTimer()
            {
                try
                {
                    if (!_stopped && _timeout >= TimeSpan.Zero)
                        _timer.Change(_timeout, Timeout.InfiniteTimeSpan);
                }
                catch (ObjectDisposedException)
                {
                    // Stopped meanwhile.
                }
            }

            public void Stop()
            {
                _stopped = true;
                _timer.Dispose();
            }

            private async Task DeliverAsync(byte[] data)
            {
                await _gate.WaitAsync();
                try
                {
                    if (_stopped)
                        return;
                    if (data != null)
                        RestartTimer();
                    await _callback(data);
                }
                catch (Exception ex)
                {
                    LogUtils.Log($"Notification handler failed: {ex.Message}", LogLevel.Error);
                }
                finally
                {
                    _gate.Release();
                }
            }
        }
    }
}
