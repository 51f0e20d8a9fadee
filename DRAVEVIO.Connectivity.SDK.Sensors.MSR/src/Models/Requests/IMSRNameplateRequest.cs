using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests
{
    /// <summary>
    /// A nameplate in one of the two formats: generic (asset properties, firmware 3.0.0 on) or
    /// motor (machine values, older firmware).
    /// </summary>
    public interface IMSRNameplateRequest
    {
        List<MSRAssetProperty> AssetProperties { get; set; }

        int ConfigurationProfileId { get; set; }

        MSRMachine Machine { get; set; }
    }
}
