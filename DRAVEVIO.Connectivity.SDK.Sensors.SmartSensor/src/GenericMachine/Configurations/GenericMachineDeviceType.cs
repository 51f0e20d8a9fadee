/*
 * Declares the generic machine sensor's device type as one shared instance whose ID is the class
 * name.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations
{
    public class GenericMachineDeviceType : SmartSensorDeviceType
    {
        /// <summary>
        /// nameof yields the class name, so renaming the class changes this ID.
        /// </summary>
        public override string ID { get; } = nameof(GenericMachineDeviceType);

        /// <summary>
        /// The only instance, so device types compare by reference.
        /// </summary>
        private GenericMachineDeviceType() { }

        public static readonly DeviceType Instance = new GenericMachineDeviceType();
    }
}
