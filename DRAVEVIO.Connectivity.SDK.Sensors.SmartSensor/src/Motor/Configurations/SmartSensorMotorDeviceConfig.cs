/*
 * Registers the motor configuration under its device type's name. It ties that configuration to
 * the type's single DeviceType instance.
 */
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.Nameplate;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Configurations
{
    [RegisterDeviceConfig(nameof(SmartSensorMotorDeviceType), typeof(SmartSensorMotorDeviceConfig))]
    internal class SmartSensorMotorDeviceConfig : SmartSensorConfig
    {
        public override DeviceType DeviceType => SmartSensorMotorDeviceType.Instance;

        /// <summary>
        /// Selects the Motor nameplate kind for the shared smart-sensor configuration.
        /// </summary>
        protected override NameplateType MachineType => NameplateType.Motor;
    }
}
