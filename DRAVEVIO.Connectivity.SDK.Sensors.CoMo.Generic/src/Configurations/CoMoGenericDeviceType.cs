using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Configurations
{
    /// <summary>
    /// Define CoMo device type
    /// </summary>
    public class CoMoGenericDeviceType : CoMoDeviceType
    {
        /// <summary>
        /// Get device type id
        /// </summary>
        public override string ID { get; } = nameof(CoMoGenericDeviceType);

        /// <summary>
        /// The private constructor keeps Instance as the only object, so device types can be
        /// compared by reference.
        /// </summary>
        private CoMoGenericDeviceType() { }

        /// <summary>
        /// Get Device type instance
        /// </summary>
        public static readonly DeviceType Instance = new CoMoGenericDeviceType();
    }
}
