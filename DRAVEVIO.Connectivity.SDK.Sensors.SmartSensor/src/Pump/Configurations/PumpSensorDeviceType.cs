using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Configurations
{
    public class PumpSensorDeviceType : SmartSensorDeviceType
    {
        public override string ID { get; } = nameof(PumpSensorDeviceType);

        /// <summary>
        /// The only instance, so device types compare by reference.
        /// </summary>
        private PumpSensorDeviceType() { }

        public static readonly DeviceType Instance = new PumpSensorDeviceType();
    }
}
