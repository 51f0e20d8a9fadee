using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations
{
    /// <summary>
    /// Recognises a CoMo (standard or high performance) whose advertised profile is Motor.
    /// </summary>
    [RegisterDeviceConfig(nameof(CoMoMotorDeviceType), typeof(CoMoMotorConfig))]
    internal class CoMoMotorConfig : CoMoConfig
    {
        public override DeviceType DeviceType => CoMoMotorDeviceType.Instance;

        protected override byte[] SupportedHardwareVariants => new[] { Advertisement.HighPerformanceVariant, Advertisement.StandardPerformanceVariant };

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;
            var profile = bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.MANUFACTURER_SPECIFIC_DATA)?.Data?.ElementAtOrDefault(3);
            return base.IsDeviceTypeMatching(discoveredDevice) && GetManufacturerInfo(bleDevice) == "BD06"
                && profile?.GetBitsValue(0, 4) == (int)CoMoSensorProfile.Motor;
        }
    }
}
