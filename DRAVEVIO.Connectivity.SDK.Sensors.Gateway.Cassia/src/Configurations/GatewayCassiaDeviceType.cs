/*
 * Singleton device type: the private constructor makes Instance its only object, its ID is the
 * class name, and it reports no scan data.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Gateway.Cassia.Configurations
{
    public class GatewayCassiaDeviceType : DeviceType
    {
        public override string ID { get; } = nameof(GatewayCassiaDeviceType);

        private GatewayCassiaDeviceType() : base() { }

        public override bool HasScanData => false;

        public static readonly DeviceType Instance = new GatewayCassiaDeviceType();
    }
}
