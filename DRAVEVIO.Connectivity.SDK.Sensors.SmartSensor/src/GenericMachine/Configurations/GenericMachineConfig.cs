/*
 * Registers the generic-machine configuration under its device type's name. It ties that
 * configuration to the type's single DeviceType instance.
 */
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.Nameplate;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations
{
    [RegisterDeviceConfig(nameof(GenericMachineDeviceType), typeof(GenericMachineConfig))]
    internal class GenericMachineConfig : SmartSensorConfig
    {
        public override DeviceType DeviceType => GenericMachineDeviceType.Instance;

        /// <summary>
        /// Selects the GenericMachine nameplate kind for the shared smart-sensor configuration.
        /// </summary>
        protected override NameplateType MachineType => NameplateType.GenericMachine;
    }
}
