/*
 * Pump nameplate fields on top of the shared nameplate base. CoMoPumpDecoder and CoMoPumpEncoder
 * read and write them in this declaration order, followed by a checksum.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models
{
    public class CoMoPumpNameplate : CoMoNameplateBase
    {
        public float Voltage { get; set; }

        public float Current { get; set; }

        public float Speed { get; set; }

        public float Power { get; set; }

        public float Frequency { get; set; }

        public float RatedFlow { get; set; }

        public float HeadPressure { get; set; }

        public float MaximumPressure { get; set; }

        public byte NumberOfBlades { get; set; }

        /// <summary>
        /// Held at PumpSensorParameters.ModelSize on the wire by both the decoder and the encoder.
        /// </summary>
        public string Model { get; set; }
    }
}
