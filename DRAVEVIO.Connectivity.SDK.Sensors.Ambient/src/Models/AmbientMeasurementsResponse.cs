using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models
{
    /// <summary>
    /// One reading of an ambient sensor.
    /// </summary>
    public class AmbientMeasurementsResponse
    {
        /// <summary>
        /// Relative humidity in percent.
        /// </summary>
        public float Humidity { get; set; }

        /// <summary>
        /// Temperature in degrees Celsius.
        /// </summary>
        public float Temperature { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
