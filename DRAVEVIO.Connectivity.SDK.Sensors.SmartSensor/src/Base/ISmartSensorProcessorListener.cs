using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    /// <summary>
    /// Base of the listeners of SmartSensor commands.
    /// </summary>
    public interface ISmartSensorProcessorListener : IDeviceCommandListener<SmartSensorError>
    {
    }
}
