/*
 * Binds the pump to the shared profile configuration: the attribute registers this class under the
 * pump device type name, and the two overrides supply the pump device type and the Pump sensor
 * profile.
 */
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations
{
    [RegisterDeviceConfig(nameof(CoMoPumpDeviceType), typeof(CoMoPumpConfig))]
    internal class CoMoPumpConfig : CoMoProfileConfig
    {
        public override DeviceType DeviceType => CoMoPumpDeviceType.Instance;

        protected override CoMoSensorProfile Profile => CoMoSensorProfile.Pump;
    }
}
