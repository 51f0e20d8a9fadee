namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// A motor sensor's nameplate: the motor, its bearings and up to three operating points, one
    /// of them selected (1 to 3).
    /// </summary>
    public class SmartSensorNameplate
    {
        public MotorType MotorType { get; set; }

        public string DsBearing { get; set; }

        public string NdsBearing { get; set; }

        public SmartSensorMotorConfig MotorConfig1 { get; set; }

        public SmartSensorMotorConfig MotorConfig2 { get; set; }

        public SmartSensorMotorConfig MotorConfig3 { get; set; }

        public byte SelectedMotorConfig { get; set; }
    }
}
