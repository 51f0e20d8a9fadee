/*
 * Singleton device type for the OG sensor. ID and the config registration key both come from
 * nameof, so renaming the class changes them together and they stay equal.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations
{
    /// <summary>
    /// The CoMo OG (WirelessHART) device type.
    /// </summary>
    public class CoMoOGDeviceType : CoMoDeviceType
    {
        public override string ID { get; } = nameof(CoMoOGDeviceType);

        private CoMoOGDeviceType() { }

        public static readonly DeviceType Instance = new CoMoOGDeviceType();
    }
}
