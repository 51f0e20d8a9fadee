/*
 * Adds two predicates on SensorType. SmartSensor, Pump and GenericMachine form the SmartSensor
 * family, and CoMoBase, CoMoLight and CoMoOG form the CoMo family. No value is in both families,
 * and any other value, such as MachSenseR, returns false from each.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public static class SensorTypeExtensions
    {
        public static bool IsFromSmartSensorFamily(this SensorType sensorType)
        {
            switch (sensorType)
            {
                case SensorType.SmartSensor:
                case SensorType.Pump:
                case SensorType.GenericMachine:
                    return true;
            }
            return false;
        }

        public static bool IsFromCoMoFamily(this SensorType sensorType)
        {
            switch (sensorType)
            {
                case SensorType.CoMoBase:
                case SensorType.CoMoLight:
                case SensorType.CoMoOG:
                    return true;
            }
            return false;
        }
    }
}
