using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations
{
    /// <summary>
    /// The CoMo Pump device type: a CoMo set to the pump profile.
    /// </summary>
    public class CoMoPumpDeviceType : CoMoDeviceType
    {
        public override string ID { get; } = nameof(CoMoPumpDeviceType);

        private CoMoPumpDeviceType() { }

        public static readonly DeviceType Instance = new CoMoPumpDeviceType();
    }
}
