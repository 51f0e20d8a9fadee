/*
 * Pairs what the radio discovered with the device type it was recognised as, and is built only
 * through Create. The name prefers the serial number or hardware id over the advertised name.
 * SignalStrength reads the current DiscoveredDevice on each call, so it follows the internal
 * setter when a newer advertisement replaces it.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;

namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    /// <summary>
    /// A recognised device: its id (serial number or hardware id), type, hardware type and the
    /// latest advertisement the radio saw.
    /// </summary>
    public class Device
    {
        private Device(object discoveredDevice, DeviceType deviceType, string name, string hardwareType)
        {
            DiscoveredDevice = discoveredDevice;
            DeviceType = deviceType;
            Name = name;
            HardwareType = hardwareType;
        }

        public static Device Create(IBleDevice bleDevice, DeviceType deviceType, string serialNumberOrHardwareId, string hardwareType)
        {
            // Example: a null serial and an advertised name "A1" give Name "A1"; when both are
            // null, Name is null.
            return new Device(bleDevice, deviceType, serialNumberOrHardwareId ?? bleDevice?.Name, hardwareType);
        }

        public string Name { get; }

        public DeviceType DeviceType { get; set; }

        public string HardwareType { get; }

        public object DiscoveredDevice { get; internal set; }

        /// <summary>
        /// Gives 0 when DiscoveredDevice is null or is no IBleDevice.
        /// </summary>
        public double SignalStrength => (DiscoveredDevice as IBleDevice)?.Rssi ?? 0;

        public override string ToString() => $"{DeviceType} {Name}";
    }
}
