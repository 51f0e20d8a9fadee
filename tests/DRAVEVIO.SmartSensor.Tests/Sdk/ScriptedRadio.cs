// Test helper: a Bluetooth radio whose sensors answer as each test scripts them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Sdk
{
    /// <summary>
    /// xUnit runs the tests of this collection without parallelism alongside any other test. The
    /// radio below is a single static instance that is handed to the SDK.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class ConnectivitySdkCollection
    {
        public const string Name = "Connectivity SDK";
    }

    public class ScriptedSensor : IBleDevice
    {
        /// <summary>
        /// Name echoes the id and the signal strength is fixed at -60, so scripted sensors differ
        /// only by their id and advertisement records.
        /// </summary>
        public ScriptedSensor(string id, params AdvertisementRecord[] records)
        {
            Id = id;
            AdvertisementRecords = records;
        }

        public string Id { get; }
        public string Name => Id;
        public int Rssi => -60;
        public IReadOnlyList<AdvertisementRecord> AdvertisementRecords { get; }

        /// <summary>
        /// Answers a write, or a subscription (data null), with notifications.
        /// </summary>
        public Func<Guid, byte[], IEnumerable<(Guid, byte[])>> OnWrite { get; set; } = (c, d) => Enumerable.Empty<(Guid, byte[])>();
        /// <summary>
        /// This has no default value, and ScriptedRadio.ReadAsync calls it directly, so any sensor
        /// that gets read must have it set.
        /// </summary>
        public Func<Guid, byte[]> OnRead { get; set; }
        /// <summary>
        /// Holds every payload written through ScriptedRadio.WriteAsync, in arrival order.
        /// WriteAsync adds to it under a lock on this list, so anything reading the list should
        /// take the same lock.
        /// </summary>
        public List<byte[]> Written { get; } = new List<byte[]>();
        /// <summary>
        /// Holds one callback per characteristic, so subscribing again replaces the earlier
        /// callback. Notifications look their callback up here only at the moment they are
        /// delivered.
        /// </summary>
        internal ConcurrentDictionary<Guid, Action<byte[]>> Subscriptions { get; } = new ConcurrentDictionary<Guid, Action<byte[]>>();

        /// <summary>
        /// The notifications sent so far: the next answer follows them, in order as a sensor sends.
        /// </summary>
        internal Task Notified { get; set; } = Task.CompletedTask;
    }

    public class ScriptedRadio : IBleRadio, IPlatformServices
    {
        /// <summary>
        /// One radio is shared by the whole test run, and Use hands it to the SDK as both the radio
        /// and the platform services.
        /// </summary>
        private static readonly ScriptedRadio Instance = new ScriptedRadio();

        public static void Use() => ConnectivityCoreSdk.Init(Instance, Instance);

        public PlatformType Platform => PlatformType.Android;

        /// <summary>
        /// Both accessors are empty, so added handlers are dropped and a disconnect is never
        /// raised.
        /// </summary>
        public event Action<IBleDevice> DeviceDisconnected { add { } remove { } }

        /// <summary>
        /// Finishes at once without calling onAdvertisement, so scanning never finds a device.
        /// </summary>
        public Task ScanAsync(Action<IBleDevice> onAdvertisement, CancellationToken cancellationToken) => Task.CompletedTask;
        public Task ConnectAsync(IBleDevice device, CancellationToken cancellationToken) => Task.CompletedTask;
        public Task DisconnectAsync(IBleDevice device) => Task.CompletedTask;
        /// <summary>
        /// Grants whatever MTU is asked for.
        /// </summary>
        public Task<int> RequestMtuAsync(IBleDevice device, int mtu) => Task.FromResult(mtu);
        /// <summary>
        /// The cast fails for any device that is not a ScriptedSensor.
        /// </summary>
        public Task<byte[]> ReadAsync(IBleDevice device, Guid service, Guid characteristic) => Task.FromResult(((ScriptedSensor)device).OnRead(characteristic));

        public Task WriteAsync(IBleDevice device, Guid service, Guid characteristic, byte[] data)
        {
            var sensor = (ScriptedSensor)device;
            lock (sensor.Written)
                sensor.Written.Add(data);
            // ToList runs the script now, on the writer's thread, so its answers are fixed before
            // WriteAsync returns. Delivery happens later through Notify, after the returned task
            // has already completed.
            Notify(sensor, sensor.OnWrite(characteristic, data).ToList());
            return Task.CompletedTask;
        }

        public Task SubscribeAsync(IBleDevice device, Guid service, Guid characteristic, Action<byte[]> onNotification)
        {
            var sensor = (ScriptedSensor)device;
            // The callback is stored before the script runs, so the answers the script queues have
            // a callback to reach.
            sensor.Subscriptions[characteristic] = onNotification;
            // The script receives a null payload here, which is how it tells a subscription apart
            // from a write.
            Notify(sensor, sensor.OnWrite(characteristic, null).ToList());
            return Task.CompletedTask;
        }

        public Task UnsubscribeAsync(IBleDevice device, Guid service, Guid characteristic)
        {
            ((ScriptedSensor)device).Subscriptions.TryRemove(characteristic, out _);
            return Task.CompletedTask;
        }

        private static void Notify(ScriptedSensor sensor, List<(Guid, byte[])> notifications)
        {
            // The lock makes concurrent calls chain their batches one after another. Unwrap makes
            // the chain wait until a batch's delivery has finished rather than merely started, and
            // ContinueWith runs even when an earlier batch faulted.
            lock (sensor)
                sensor.Notified = sensor.Notified.ContinueWith(_ => NotifyAsync(sensor, notifications)).Unwrap();
        }

        private static async Task NotifyAsync(ScriptedSensor sensor, List<(Guid, byte[])> notifications)
        {
            foreach (var (characteristic, data) in notifications)
            {
                // The 10 ms pause before each notification lets the write or subscribe call return
                // before its answers arrive.
                await Task.Delay(10);
                // The callback is looked up at delivery time, so a notification for a
                // characteristic that was unsubscribed in the meantime, or never subscribed, is
                // dropped.
                if (sensor.Subscriptions.TryGetValue(characteristic, out var notify))
                    notify(data);
            }
        }
    }
}
