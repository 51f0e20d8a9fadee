/*
 * Internal holder for the login reply; Token, Username and Validity all bind as strings, and
 * Validity is not parsed into a time.
 */
using Newtonsoft.Json;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses
{
    internal class MSRLoginResponse
    {
        [JsonProperty("Token")]
        public string Token { get; set; }
        [JsonProperty("Username")]
        public string Username { get; set; }
        [JsonProperty("Validity")]
        public string Validity { get; set; }
    }
}
