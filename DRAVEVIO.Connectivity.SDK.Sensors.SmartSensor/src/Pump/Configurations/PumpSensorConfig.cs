/*
 * Registers the pump configuration under its device type's name. It ties that configuration to the
 * type's single DeviceType instance.
 */
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.Nameplate;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Configurations
{
    [RegisterDeviceConfig(nameof(PumpSensorDeviceType), typeof(PumpSensorConfig))]
    internal class PumpSensorConfig : SmartSensorConfig
    {
        public override DeviceType DeviceType => PumpSensorDeviceType.Instance;

        /// <summary>
        /// Selects the Pump nameplate kind for the shared smart-sensor configuration.
        /// </summary>
        protected override NameplateType MachineType => NameplateType.Pump;
    }
}
