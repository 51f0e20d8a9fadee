/*
 * Pump-specific subclass of SmartSensorUtils that adds no members of its own.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Utils
{
    public class SmartSensorPumpUtils : SmartSensorUtils
    {
    }
}
