using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants
{
    /// <summary>
    /// The SmartSensor GATT service: one request/response channel, requests written to one
    /// characteristic and answers notified on the other.
    /// </summary>
    internal static class Addresses
    {
        private static readonly Guid Service = new Guid("5e1a0001-7c2b-4d3e-8f40-2a6b9c1d3e50");

        public static readonly BluetoothFullAddress Command = new BluetoothFullAddress(Service,
            new Guid("5e1a0101-7c2b-4d3e-8f40-2a6b9c1d3e50"), new Guid("5e1a0102-7c2b-4d3e-8f40-2a6b9c1d3e50"));
    }
}
