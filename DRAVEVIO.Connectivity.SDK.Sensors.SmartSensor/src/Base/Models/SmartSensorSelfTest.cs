using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// The sensor's self-test: interface errors, magnetometer and accelerometer checks, the
    /// microphone's signal and the two temperature sensors.
    /// </summary>
    public class SmartSensorSelfTest
    {
        public bool MicrophoneError { get; set; }

        public bool SI7055TemperatureError { get; set; }

        public bool BMC150TemperatureError { get; set; }

        public bool AccelerometerError { get; set; }

        public bool MagnetometerError { get; set; }

        /// <summary>
        /// Whether each magnetometer axis passed.
        /// </summary>
        public bool[] MagnetometerAxes { get; set; }

        /// <summary>
        /// Accelerometer deflection per axis (X, Y, Z) under the positive and negative self-test
        /// force.
        /// </summary>
        public float[] AccelerometerPositiveDeflection { get; set; }

        public float[] AccelerometerNegativeDeflection { get; set; }

        public float MicrophoneRms { get; set; }

        public float MicrophoneMean { get; set; }

        public int MicrophoneMax { get; set; }

        public int MicrophoneMin { get; set; }

        public List<float> MicrophoneSnrs { get; set; }

        public float SI7055Temperature { get; set; }

        public float BMC150Temperature { get; set; }
    }
}
