/*
 * Binds the measurement_interval and raw_data keys as doubles; a JSON null in either fails
 * deserialization.
 */
using Newtonsoft.Json;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses
{
    public class MSRMeasurementIntervalResponse
    {
        [JsonProperty("measurement_interval")]
        public double MeasurementInterval { get; set; }
        [JsonProperty("raw_data")]
        public double RawData { get; set; }
    }
}
