using System;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth
{
    /// <summary>
    /// A characteristic of a GATT service.
    /// </summary>
    public sealed record BluetoothAddress(Guid Service, Guid Characteristic);
}
