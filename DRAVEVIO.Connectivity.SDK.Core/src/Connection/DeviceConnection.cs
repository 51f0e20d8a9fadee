using System.Collections.Concurrent;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
    /// <summary>
    /// An open connection to a device, with the values processors keep while it lasts.
    /// </summary>
    public class DeviceConnection
    {
        public DeviceConnection(Device device, int mtu)
        {
            Device = device;
            Mtu = mtu;
        }

        public Device Device { get; }

        public int Mtu { get; }

        public ConnectionData Data { get; } = new ConnectionData();

        internal ConcurrentDictionary<BluetoothAddress, BluetoothTransporter.Listening> Listenings { get; } = new ConcurrentDictionary<BluetoothAddress, BluetoothTransporter.Listening>();

        /// <summary>
        /// A store whose getter gives null for a key never set.
        /// </summary>
        public class ConnectionData
        {
            private readonly ConcurrentDictionary<string, object> _values = new ConcurrentDictionary<string, object>();

            public object this[string key]
            {
                get => _values.TryGetValue(key, out var value) ? value : null;
                set => _values[key] = value;
            }
        }
    }
}
