/*
 * Callback that receives the decoded damage report, called before the processor returns it.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    public interface IReadDamageReportListener : ISmartSensorProcessorListener
    {
        void OnDamageReportRead(SmartSensorDamageReport damageReport);
    }
}
