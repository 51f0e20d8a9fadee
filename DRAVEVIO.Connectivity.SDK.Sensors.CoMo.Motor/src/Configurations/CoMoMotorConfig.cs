/*
 * Registers the motor device configuration under the CoMoMotorDeviceType name and gives the
 * CoMoProfileConfig base the motor device type and the Motor sensor profile it works from.
 */
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations
{
    [RegisterDeviceConfig(nameof(CoMoMotorDeviceType), typeof(CoMoMotorConfig))]
    internal class CoMoMotorConfig : CoMoProfileConfig
    {
        public override DeviceType DeviceType => CoMoMotorDeviceType.Instance;

        protected override CoMoSensorProfile Profile => CoMoSensorProfile.Motor;
    }
}
