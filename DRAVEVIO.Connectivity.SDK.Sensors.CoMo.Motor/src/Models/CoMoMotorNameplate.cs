/*
 * Motor nameplate model that CoMoMotorDecoder fills and CoMoMotorEncoder writes back field for
 * field: three stored motor configurations and a byte choosing which one applies.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    public class CoMoMotorNameplate : CoMoNameplateBase
    {
        public MotorType MotorType { get; set; }

        public string DsBearing { get; set; }

        public string NdsBearing { get; set; }

        /// <summary>
        /// Each slot starts as an empty instance, so a nameplate built in code already carries
        /// three complete blocks to encode.
        /// </summary>
        public CoMoMotorConfiguration MotorConfig1 { get; set; } = new CoMoMotorConfiguration();

        public CoMoMotorConfiguration MotorConfig2 { get; set; } = new CoMoMotorConfiguration();

        public CoMoMotorConfiguration MotorConfig3 { get; set; } = new CoMoMotorConfiguration();

        /// <summary>
        /// 1 to 3: the configuration the motor runs at.
        /// </summary>
        public byte SelectedMotorConfig { get; set; } = 1;
    }
}
