using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Configurations
{
    /// <summary>
    /// MSR units talk REST and are not found by a Bluetooth scan: MSRUtils.BuildDevice makes
    /// their device from the id the user gives.
    /// </summary>
    [RegisterDeviceConfig(nameof(MSRDeviceType), typeof(MSRConfig))]
    internal class MSRConfig : DeviceConfig
    {
        public override DeviceType DeviceType => MSRDeviceType.Instance;

        public override CommunicationType CommunicationType => CommunicationType.RestApi;

        public override bool IsDeviceTypeMatching(object discoveredDevice) => false;

        public override Device ResolveDeviceModel(object discoveredDevice) => null;
    }
}
