/*
 * Declares the motor sensor's device type as one shared instance whose ID is the class name.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Configurations
{
    public class SmartSensorMotorDeviceType : SmartSensorDeviceType
    {
        /// <summary>
        /// nameof yields the class name, so renaming the class changes this ID.
        /// </summary>
        public override string ID { get; } = nameof(SmartSensorMotorDeviceType);

        /// <summary>
        /// The only instance, so device types compare by reference.
        /// </summary>
        private SmartSensorMotorDeviceType() { }

        public static readonly DeviceType Instance = new SmartSensorMotorDeviceType();
    }
}
