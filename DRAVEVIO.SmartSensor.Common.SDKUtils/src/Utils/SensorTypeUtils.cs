/*
 * Decides which app sensor type key a discovered device has. SALT devices are split by hardware
 * type first, other devices are looked up by their device type ID, and a CoMo device reporting
 * standard performance hardware is then switched to its CoMo Light key. Unknown devices yield
 * null. Two methods also return the sensor types that can be commissioned and the gateway types.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Gateway.Cassia.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Configurations;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Constants;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Utils
{
    /// <summary>
    /// Sensor type of a scanned device, by its SDK device type ID and hardware type.
    /// </summary>
    public static class SensorTypeUtils
    {
        /// <summary>
        /// Hardware type string that turns a base CoMo key into its Light key.
        /// </summary>
        private const string CoMoStandardPerformance = "StandardPerformance";

        /// <summary>
        /// Keys are type names taken with nameof, so a device matches only when its DeviceType.ID
        /// equals that class name exactly; lookups are case-sensitive. A duplicate key would throw
        /// when the class is first used.
        /// </summary>
        private static readonly Dictionary<string, SensorTypeKey> _deviceTypeKeys = new Dictionary<string, SensorTypeKey>
        {
            { nameof(CoMoGenericDeviceType), SensorTypeKey.CoMoBaseGeneric },
            { nameof(CoMoMotorDeviceType), SensorTypeKey.CoMoBaseMotor },
            { nameof(CoMoPumpDeviceType), SensorTypeKey.CoMoBasePump },
            { nameof(CoMoOGDeviceType), SensorTypeKey.CoMoOGWimon },
            { nameof(EdwinDeviceType), SensorTypeKey.Edwin },
            { nameof(MSRDeviceType), SensorTypeKey.MachSenseRMotor },
            { nameof(GatewayCassiaDeviceType), SensorTypeKey.GatewayCassia },
            { nameof(HandHeldDeviceType), SensorTypeKey.HandHeld },
            { nameof(SmartSensorMotorDeviceType), SensorTypeKey.SmartSensor },
            { nameof(PumpSensorDeviceType), SensorTypeKey.Pump },
            { nameof(GenericMachineDeviceType), SensorTypeKey.GenericMachine },
            { DeviceConstants.DFUDeviceType.ID, SensorTypeKey.Dfu },
        };

        /// <summary>
        /// Only the three base CoMo variants have a Light form; other keys stay unchanged even with
        /// standard performance hardware.
        /// </summary>
        private static readonly Dictionary<SensorTypeKey, SensorTypeKey> _coMoLightKeys = new Dictionary<SensorTypeKey, SensorTypeKey>
        {
            { SensorTypeKey.CoMoBaseGeneric, SensorTypeKey.CoMoLightGeneric },
            { SensorTypeKey.CoMoBaseMotor, SensorTypeKey.CoMoLightMotor },
            { SensorTypeKey.CoMoBasePump, SensorTypeKey.CoMoLightPump },
        };

        /// <summary>
        /// Returns a new array on each call, so callers may change it freely.
        /// </summary>
        public static SensorType[] GetCommissionableSensorTypes()
        {
            return new[]
            {
                SensorType.SmartSensor, SensorType.Pump, SensorType.Edwin, SensorType.CoMoBase, SensorType.CoMoLight,
                SensorType.CoMoOG, SensorType.MachSenseR, SensorType.HandHeld, SensorType.SALTUltra, SensorType.SALTStar
            };
        }

        public static SensorType[] GetGatewayTypes()
        {
            return new[] { SensorType.GatewayCassia };
        }

        /// <summary>
        /// Null for a device of a type the app does not know.
        /// </summary>
        public static SensorTypeKey GetSensorTypeKey(Device device)
        {
            if (device?.DeviceType == null)
            {
                return null;
            }

            // SALT is checked before the lookup because it is not in the dictionary; Star hardware
            // gives SALTStar, and any other hardware type, including null, gives SALTUltra.
            if (device.DeviceType.ID == nameof(SALTDeviceType))
            {
                return device.HardwareType == SALTDeviceType.HardwareTypes.Star ? SensorTypeKey.SALTStar : SensorTypeKey.SALTUltra;
            }

            if (!_deviceTypeKeys.TryGetValue(device.DeviceType.ID, out var key))
            {
                return null;
            }

            // Example: ID "CoMoPumpDeviceType" with hardware "StandardPerformance" gives
            // CoMoBasePump, then CoMoLightPump; the same hardware on an Edwin device keeps Edwin.
            return device.HardwareType == CoMoStandardPerformance && _coMoLightKeys.TryGetValue(key, out var lightKey) ? lightKey : key;
        }
    }
}
