/*
 * Binds the profile connection reply: a list of channel mappings, the profile ids and a boolean
 * response flag. The channel-mapping key contains a space, so it can bind only through the
 * attribute string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses
{
    public class MSRProfileConnectionInfoResponse
    {
        [JsonProperty("channel mapping")]
        public List<MSRChannelMappingResponse> ChannelMappings { get; set; }
        [JsonProperty("profile_ids")]
        public List<int> ProfileIds { get; set; }
        [JsonProperty("response")]
        public bool HasResponse { get; set; }
    }

    public class MSRChannelMappingResponse
    {
        [JsonProperty("channel_id")]
        public string ChannelId { get; set; }
        [JsonProperty("sensor_name")]
        public string SensorName { get; set; }
        [JsonProperty("sensor_position")]
        public string SensorPosition { get; set; }
    }
}
