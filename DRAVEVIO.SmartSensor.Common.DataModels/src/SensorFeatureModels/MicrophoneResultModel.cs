/*
 * A float RMS and mean, int extremes, and an IList of floats in Snrs that stays null until it is
 * set.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class MicrophoneResultModel
    {
        public float Rms { get; set; }

        public float Mean { get; set; }

        public int Max { get; set; }

        public int Min { get; set; }

        public IList<float> Snrs { get; set; }
    }
}
