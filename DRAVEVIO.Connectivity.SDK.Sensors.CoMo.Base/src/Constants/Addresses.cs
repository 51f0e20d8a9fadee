/*
 * Fixed GATT addresses for the CoMo service. Each of the four channels pairs a write
 * characteristic with a notify characteristic under one service UUID, and processors pick a
 * channel by its field. ListenAddresses gathers the four listen sides, in the same channel order
 * as the fields.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    /// <summary>
    /// The CoMo GATT service: four request/response channels, each a write and a notify
    /// characteristic.
    /// </summary>
    internal static class Addresses
    {
        private static readonly Guid Service = new Guid("8d3a0001-5c1e-4b7a-9f20-6e4b1c2a7d10");

        public static readonly BluetoothFullAddress DeviceConfigAddress = new BluetoothFullAddress(Service,
            new Guid("8d3a0101-5c1e-4b7a-9f20-6e4b1c2a7d10"), new Guid("8d3a0102-5c1e-4b7a-9f20-6e4b1c2a7d10"));

        public static readonly BluetoothFullAddress OperationalConfigAddress = new BluetoothFullAddress(Service,
            new Guid("8d3a0201-5c1e-4b7a-9f20-6e4b1c2a7d10"), new Guid("8d3a0202-5c1e-4b7a-9f20-6e4b1c2a7d10"));

        public static readonly BluetoothFullAddress TrendAddress = new BluetoothFullAddress(Service,
            new Guid("8d3a0301-5c1e-4b7a-9f20-6e4b1c2a7d10"), new Guid("8d3a0302-5c1e-4b7a-9f20-6e4b1c2a7d10"));

        public static readonly BluetoothFullAddress RawAddress = new BluetoothFullAddress(Service,
            new Guid("8d3a0401-5c1e-4b7a-9f20-6e4b1c2a7d10"), new Guid("8d3a0402-5c1e-4b7a-9f20-6e4b1c2a7d10"));

        /// <summary>
        /// Each read builds a new array, so a caller cannot change what later callers receive.
        /// </summary>
        public static IEnumerable<BluetoothAddress> ListenAddresses => new[]
        {
            DeviceConfigAddress.ListenAddress, OperationalConfigAddress.ListenAddress, TrendAddress.ListenAddress, RawAddress.ListenAddress
        };
    }
}
