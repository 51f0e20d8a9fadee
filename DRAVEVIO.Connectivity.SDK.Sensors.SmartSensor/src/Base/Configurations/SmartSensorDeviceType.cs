using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations
{
    /// <summary>
    /// Base of the SmartSensor device types; the base commands run on any of them.
    /// </summary>
    public abstract class SmartSensorDeviceType : DeviceType
    {
    }
}
