using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations
{
    /// <summary>
    /// The CoMo Motor device type: a CoMo set to the motor profile.
    /// </summary>
    public class CoMoMotorDeviceType : CoMoDeviceType
    {
        public override string ID { get; } = nameof(CoMoMotorDeviceType);

        private CoMoMotorDeviceType() { }

        public static readonly DeviceType Instance = new CoMoMotorDeviceType();
    }
}
