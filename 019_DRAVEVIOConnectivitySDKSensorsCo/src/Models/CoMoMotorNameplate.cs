namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    public class CoMoMotorNameplate
    {
        public MotorType MotorType { get; set; }

        public string DsBearing { get; set; }

        public string NdsBearing { get; set; }

        public CoMoMotorConfiguration MotorConfig1 { get; set; } = new CoMoMotorConfiguration();

        public CoMoMotorConfiguration MotorConfig2 { get; set; } = new CoMoMotorConfiguration();

        public CoMoMotorConfiguration MotorConfig3 { get; set; } = new CoMoMotorConfiguration();

        /// <summary>
        /// 1 to 3: the configuration the motor runs at.
        /// </summary>
        public byte SelectedMotorConfig { get; set; } = 1;

        /// <summary>
        /// Set only when the sensor reported that no nameplate exists.
        /// </summary>
        public bool NoNameplateSet { get; internal set; }
    }
}
