/*
 * Decides whether a discovered device is a CoMo Generic sensor and registers this config under the
 * CoMoGenericDeviceType id. The base CoMoConfig check runs first. Only if it passes are the
 * manufacturer info and the profile field in the 0xFF advertisement record examined.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Configurations
{
    [RegisterDeviceConfig(nameof(CoMoGenericDeviceType), typeof(CoMoGenericConfig))]
    internal class CoMoGenericConfig : CoMoConfig
    {
        private const byte GenericProfile = 0x03;

        public override DeviceType DeviceType => CoMoGenericDeviceType.Instance;

        /// <summary>
        /// The hardware variant bytes this config accepts.
        /// </summary>
        protected override byte[] SupportedHardwareVariants => new byte[] { 0x02, 0x01 };

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var deviceInfo = discoveredDevice as IBleDevice;
            if (base.IsDeviceTypeMatching(discoveredDevice))
            {
                var manufacturerInfo = GetManufacturerInfo(deviceInfo);
                // A manufacturer info value other than this string falls through to false, even
                // when the base check passed.
                if (manufacturerInfo.Equals("BD06"))
                {
                    // AD type 0xFF is the BLE manufacturer-specific data record. Byte index 3 of
                    // its data holds the profile field. The null-conditional chain gives null when
                    // the device is not an IBleDevice or the record or its data is missing.
                    var isConfigured = deviceInfo?.AdvertisementRecords?.FirstOrDefault(a => a.Type == 0xFF)?.Data?.ElementAtOrDefault(3);
                    // A null byte means no match. Otherwise the bit field read by GetBitsValue(0,
                    // 4) must equal GenericProfile (0x03).
                    return isConfigured.HasValue && isConfigured.Value.GetBitsValue(0, 4) == GenericProfile;
                }
            }
            return false;
        }
    }
}
