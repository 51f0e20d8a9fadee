using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations
{
    /// <summary>
    /// Base of the CoMo device types; the common CoMo commands run on any of them.
    /// </summary>
    public abstract class CoMoDeviceType : DeviceType
    {
    }
}
