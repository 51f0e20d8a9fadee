using System;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth
{
    /// <summary>
    /// A request/response pair of characteristics: requests are written to one, answers notified
    /// on the other.
    /// </summary>
    public class BluetoothFullAddress
    {
        public BluetoothFullAddress(Guid service, Guid writeCharacteristic, Guid listenCharacteristic)
        {
            WriteAddress = new BluetoothAddress(service, writeCharacteristic);
            ListenAddress = new BluetoothAddress(service, listenCharacteristic);
        }

        public BluetoothAddress WriteAddress { get; }

        public BluetoothAddress ListenAddress { get; }
    }
}
