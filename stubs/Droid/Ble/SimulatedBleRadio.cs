// Stand-in: the phone's BLE radio, simulated over the sensors of Data/sensors.json.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Ble
{
    /// <summary>
    /// Advertises every sensor of the data file that is awake once a second while scanning, connects to them,
    /// answers writes with the sensor's frames as notifications, in order, after the write, and
    /// reads with the sensor's values.
    /// The app's own processors decode the frames.
    /// </summary>
    public class SimulatedBleRadio : IBleRadio
    {
        private static readonly TimeSpan AdvertisingInterval = TimeSpan.FromSeconds(1);
        private readonly ConcurrentDictionary<(string, Guid), Action<byte[]>> _subscriptions = new ConcurrentDictionary<(string, Guid), Action<byte[]>>();
        private Task _notifying = Task.CompletedTask;

        public SimulatedBleRadio(string dataFile)
        {
            Devices = JObject.Parse(File.ReadAllText(dataFile))["devices"]
                .Select(d => new SimulatedBleDevice((JObject)d))
                .ToList();
        }

        public event Action<IBleDevice> DeviceDisconnected;

        public IReadOnlyList<SimulatedBleDevice> Devices { get; }

        public async Task ScanAsync(Action<IBleDevice> onAdvertisement, CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                foreach (var device in Devices.Where(d => !d.Asleep))
                    onAdvertisement(device);
                await Task.Delay(AdvertisingInterval, cancellationToken).ContinueWith(_ => { });
            }
        }

        public Task ConnectAsync(IBleDevice device, CancellationToken cancellationToken)
        {
            Find(device).OnConnected();
            return Task.CompletedTask;
        }

        public Task DisconnectAsync(IBleDevice device)
        {
            var simulated = Find(device);
            simulated.IsConnected = false;
            foreach (var key in _subscriptions.Keys.Where(k => k.Item1 == simulated.Id))
                _subscriptions.TryRemove(key, out _);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Drops the connection from the sensor's side, as when it goes out of range.
        /// </summary>
        public async Task DropAsync(IBleDevice device)
        {
            await DisconnectAsync(device);
            DeviceDisconnected?.Invoke(Find(device));
        }

        public Task<int> RequestMtuAsync(IBleDevice device, int mtu) => Task.FromResult(Math.Min(mtu, 247));

        public Task WriteAsync(IBleDevice device, Guid service, Guid characteristic, byte[] data)
        {
            var simulated = Connected(device);
            var answer = simulated.OnWrite(characteristic, data);
            if (answer is { } reply)
            {
                // Answers arrive in the order of the writes that asked for them, as from one device.
                lock (_subscriptions)
                    _notifying = _notifying.ContinueWith(_ =>
                    {
                        foreach (var frame in reply.Frames)
                        {
                            if (_subscriptions.TryGetValue((simulated.Id, reply.Notify), out var notify))
                                notify(frame);
                        }
                    }, TaskScheduler.Default);
            }
            return Task.CompletedTask;
        }

        public Task<byte[]> ReadAsync(IBleDevice device, Guid service, Guid characteristic)
        {
            return Task.FromResult(Connected(device).Read(characteristic) ?? throw new UnauthorizedAccessException($"The simulated sensor has no readable characteristic {characteristic}"));
        }

        public Task SubscribeAsync(IBleDevice device, Guid service, Guid characteristic, Action<byte[]> onNotification)
        {
            _subscriptions[(Connected(device).Id, characteristic)] = onNotification;
            return Task.CompletedTask;
        }

        public Task UnsubscribeAsync(IBleDevice device, Guid service, Guid characteristic)
        {
            _subscriptions.TryRemove((Find(device).Id, characteristic), out _);
            return Task.CompletedTask;
        }

        private SimulatedBleDevice Find(IBleDevice device) => Devices.First(d => d.Id == device.Id);

        private SimulatedBleDevice Connected(IBleDevice device)
        {
            var simulated = Find(device);
            if (!simulated.IsConnected)
                throw new InvalidOperationException($"{device.Name} is not connected");
            return simulated;
        }
    }
}
