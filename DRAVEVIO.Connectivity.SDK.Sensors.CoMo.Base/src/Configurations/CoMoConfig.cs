/*
 * Base device config for CoMo sensors. A scanned device matches when its first
 * manufacturer-specific advertisement record is long enough and holds a supported hardware variant
 * byte. Resolving builds the device model from the advertised name and the hardware type for that
 * variant. Subclasses narrow matching by overriding the variant list or the match itself.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Advertisement = DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants.Advertisement;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations
{
    /// <summary>
    /// Recognises a CoMo by the hardware variant in its manufacturer data; the advertised name is
    /// its serial number.
    /// </summary>
    internal abstract class CoMoConfig : DeviceConfig
    {
        /// <summary>
        /// Empty by default, so this base matches nothing until a subclass lists variants.
        /// </summary>
        protected virtual byte[] SupportedHardwareVariants => new byte[0];

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            // An object that is not a BLE device yields null data and therefore no match.
            var data = GetManufacturerData(discoveredDevice as IBleDevice);
            return data != null && data.Length >= Advertisement.ManufacturerDataMinimumLength
                && SupportedHardwareVariants.Contains(data[Advertisement.HardwareVariantIndex]);
        }

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            // Rechecking the match ensures the cast and the index below only run for a matching
            // BLE device.
            if (!IsDeviceTypeMatching(discoveredDevice))
                return null;

            var bleDevice = (IBleDevice)discoveredDevice;
            var variant = GetManufacturerData(bleDevice)[Advertisement.HardwareVariantIndex];
            return Device.Create(bleDevice, DeviceType, bleDevice.Name, Advertisement.GetHardwareType(variant));
        }

        protected string GetManufacturerInfo(IBleDevice bleDevice)
        {
            // Uses only the first two manufacturer-data bytes.
            return StringUtils.ByteArrayToString(GetManufacturerData(bleDevice)?.Take(2).ToArray());
        }

        private static byte[] GetManufacturerData(IBleDevice bleDevice)
        {
            // Only the first manufacturer-specific record counts.
            return bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.MANUFACTURER_SPECIFIC_DATA)?.Data;
        }
    }
}
