/*
 * Picks out Edwin sensors among discovered Bluetooth devices and builds a device model for each
 * match, named by the advertised sensor id.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations
{
    /// <summary>
    /// An Edwin sensor advertises its sensor id, eight digits, as its name, and no manufacturer data (by which the other families are known).
    /// </summary>
    [RegisterDeviceConfig(nameof(EdwinDeviceType), typeof(EdwinConfig))]
    internal class EdwinConfig : DeviceConfig
    {
        /// <summary>
        /// Exact length of the all-digit advertised name.
        /// </summary>
        private const int SensorIdLength = 8;

        public override DeviceType DeviceType => EdwinDeviceType.Instance;

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var name = (discoveredDevice as IBleDevice)?.Name;
            // A name such as "12345678" matches, while "1234567A" or a nine-digit name does not. A
            // device with no advertisement records also passes, because the null-conditional gives
            // null, which is not true.
            return name != null && name.Length == SensorIdLength && name.All(char.IsDigit) && (discoveredDevice as IBleDevice).AdvertisementRecords?.Any(a => a.Type == Core.CommunicationTypes.Bluetooth.Contracts.Args.BleAdvertisementRecordType.MANUFACTURER_SPECIFIC_DATA) != true;
        }

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            // Returns null for a device that doesn't match.
            return IsDeviceTypeMatching(discoveredDevice) ? Device.Create((IBleDevice)discoveredDevice, DeviceType, ((IBleDevice)discoveredDevice).Name, null) : null;
        }
    }
}
