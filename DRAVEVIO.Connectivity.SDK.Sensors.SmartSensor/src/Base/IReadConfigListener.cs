/*
 * Callback that receives the tag configuration decoded from a read config reply.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    public interface IReadConfigListener : ISmartSensorProcessorListener
    {
        void OnConfigRead(SmartSensorTagConfig config);
    }
}
