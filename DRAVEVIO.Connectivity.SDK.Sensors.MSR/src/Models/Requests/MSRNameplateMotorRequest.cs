/*
 * Motor nameplate model, initialised the opposite way to the generic one: Machine starts as an
 * empty MSRMachine, while AssetProperties stays null until assigned.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests
{
    public class MSRNameplateMotorRequest : IMSRNameplateRequest
    {
        public List<MSRAssetProperty> AssetProperties { get; set; }

        public int ConfigurationProfileId { get; set; }

        public MSRMachine Machine { get; set; } = new MSRMachine();
    }
}
