using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// The deployment waves come between Provisioned and Deployed.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GatewaySoftwareState
    {
        Undefined = 0,
        Provisioned = 1,    // Uploaded to Employee Portal
        DeployedWave1 = 2,  // Mach Sense R devices get update notification if bucket is 2, but not 1
        DeployedWave2 = 3,  // Mach Sense R devices get update notification if bucket is 2, but not 1
        Deployed = 4,       // Mach Sense R devices get update notification
        PhasedOut = 5
    }
}
