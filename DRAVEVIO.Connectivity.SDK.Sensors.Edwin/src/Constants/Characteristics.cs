using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants
{
    /// <summary>
    /// The firmware revision is the standard Device Information characteristic; the others are
    /// read from, or written to, the sensor's own service. The passkey characteristic answers a
    /// written passkey with a notification of its own.
    /// </summary>
    internal static class Characteristics
    {
        private static readonly Guid DeviceInformationService = Guid.Parse("0000180A-0000-1000-8000-00805F9B34FB");
        private static readonly Guid EdwinService = Guid.Parse("E0D10000-7B6E-4A5C-9D1E-2F3A4B5C6D7E");

        public static readonly BluetoothAddress FirmwareRevision = new BluetoothAddress(DeviceInformationService, Guid.Parse("00002A26-0000-1000-8000-00805F9B34FB"));

        public static readonly BluetoothAddress Settings = new BluetoothAddress(EdwinService, Guid.Parse("E0D10001-7B6E-4A5C-9D1E-2F3A4B5C6D7E"));

        public static readonly BluetoothAddress SelfTest = new BluetoothAddress(EdwinService, Guid.Parse("E0D10002-7B6E-4A5C-9D1E-2F3A4B5C6D7E"));

        public static readonly BluetoothAddress Timeseries = new BluetoothAddress(EdwinService, Guid.Parse("E0D10003-7B6E-4A5C-9D1E-2F3A4B5C6D7E"));

        public static readonly BluetoothFullAddress Passkey = new BluetoothFullAddress(EdwinService, Guid.Parse("E0D10004-7B6E-4A5C-9D1E-2F3A4B5C6D7E"), Guid.Parse("E0D10004-7B6E-4A5C-9D1E-2F3A4B5C6D7E"));

        public static readonly BluetoothAddress Time = new BluetoothAddress(EdwinService, Guid.Parse("E0D10005-7B6E-4A5C-9D1E-2F3A4B5C6D7E"));

        public static readonly BluetoothAddress Nameplate = new BluetoothAddress(EdwinService, Guid.Parse("E0D10006-7B6E-4A5C-9D1E-2F3A4B5C6D7E"));
    }
}
