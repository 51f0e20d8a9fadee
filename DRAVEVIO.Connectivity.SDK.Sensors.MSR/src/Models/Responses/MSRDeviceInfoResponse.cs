/*
 * Holds the device information reply as bound by Newtonsoft.Json, mapping payload keys such as
 * FW_version and serial_no onto readable properties. The api_key and commission keys bind as
 * booleans, and the connection status binds as a nested MSRConnectionStatus object.
 */
using Newtonsoft.Json;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses
{
    public class MSRDeviceInfoResponse
    {
        [JsonProperty("FW_version")]
        public string FirmwareVersion { get; set; }
        [JsonProperty("api_key")]
        public bool IsApiKeySet { get; set; }
        [JsonProperty("commission")]
        public bool IsCommissioned { get; set; }
        [JsonProperty("connection_interface")]
        public string ConnectionInterface { get; set; }
        [JsonProperty("connnection_staus")]
        public MSRConnectionStatus ConnectionStatus { get; set; }
        [JsonProperty("mac")]
        public string MacAddress { get; set; }
        [JsonProperty("serial_no")]
        public string SerialNumber { get; set; }
    }
}
