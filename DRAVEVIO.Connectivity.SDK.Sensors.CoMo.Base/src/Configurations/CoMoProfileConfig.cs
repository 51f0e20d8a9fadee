/*
 * Matches CoMo devices of either performance variant when the manufacturer-info string equals a
 * fixed value and the profile field equals the subclass's Profile.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations
{
    /// <summary>
    /// Recognises a CoMo (standard or high performance) whose advertised profile is the given one.
    /// </summary>
    internal abstract class CoMoProfileConfig : CoMoConfig
    {
        protected abstract CoMoSensorProfile Profile { get; }

        protected override byte[] SupportedHardwareVariants => new[] { Advertisement.HighPerformanceVariant, Advertisement.StandardPerformanceVariant };

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;
            // The profile is the low four bits of the fourth manufacturer byte. ElementAtOrDefault
            // gives 0 when the data is shorter, and missing data leaves profile null, which never
            // matches. Example: byte 0x52 has profile 2.
            var profile = bleDevice?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.MANUFACTURER_SPECIFIC_DATA)?.Data?.ElementAtOrDefault(3);
            // The check compares text, so it depends on the exact string format that
            // GetManufacturerInfo produces.
            return base.IsDeviceTypeMatching(discoveredDevice) && GetManufacturerInfo(bleDevice) == "BD06"
                && profile?.GetBitsValue(0, 4) == (int)Profile;
        }
    }
}
