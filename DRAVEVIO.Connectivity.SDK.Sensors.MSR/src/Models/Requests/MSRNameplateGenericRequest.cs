/*
 * Generic nameplate model. AssetProperties starts as an empty list, ready for Add, while Machine
 * stays null unless assigned.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests
{
    public class MSRNameplateGenericRequest : IMSRNameplateRequest
    {
        public int AssetId { get; set; }

        public List<MSRAssetProperty> AssetProperties { get; set; } = new List<MSRAssetProperty>();

        public int ConfigurationProfileId { get; set; }

        public MSRMachine Machine { get; set; }
    }
}
