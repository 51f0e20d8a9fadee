/*
 * Carries two string fields of the network reply, ConfigurationType and Username, each bound by
 * its exact key.
 */
using Newtonsoft.Json;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses
{
    public class MSRNetworkResponse
    {
        [JsonProperty("ConfigurationType")]
        public string ConfigurationType { get; set; }
        [JsonProperty("Username")]
        public string Username { get; set; }
    }
}
