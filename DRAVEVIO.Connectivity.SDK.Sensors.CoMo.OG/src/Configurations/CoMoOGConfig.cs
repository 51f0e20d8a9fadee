/*
 * Decides whether a discovered device is a CoMo OG. It narrows the base CoMo matching to the
 * WirelessHART hardware variant and then adds a manufacturer-information check.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations
{
    /// <summary>
    /// Recognises a CoMo OG by its WirelessHART hardware variant.
    /// </summary>
    [RegisterDeviceConfig(nameof(CoMoOGDeviceType), typeof(CoMoOGConfig))]
    internal class CoMoOGConfig : CoMoConfig
    {
        public override DeviceType DeviceType => CoMoOGDeviceType.Instance;

        protected override byte[] SupportedHardwareVariants => new[] { Advertisement.WirelessHartVariant };

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            // The && short-circuits, so the manufacturer string is fetched only when the base
            // match passes. It must then equal BD06 exactly, because string equality is ordinal
            // and case-sensitive.
            return base.IsDeviceTypeMatching(discoveredDevice) && GetManufacturerInfo(discoveredDevice as IBleDevice) == "BD06";
        }
    }
}
