using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Model.Navigation
{
    /// <summary>
    /// What the sensor setup hands to the commissioning pages (asset info, nameplate, commission).
    /// </summary>
    public class CommissioningParameters
    {
        public CommissioningScenario Scenario { get; set; }

        public SensorTypeKey SensorTypeKey { get; set; }

        public string SensorIdentifier { get; set; }

        public NameplateData Nameplate { get; set; }

        public string FirmwareVersion { get; set; }

        public ICollection<SensorFeatureRequest> SensorFeatureRequests { get; set; }

        public string AuthenticationID { get; set; }

        public List<ConfigurationProfile> ConfigurationProfiles { get; set; }

        public AssetExtendedResponse Asset { get; set; }

        public PlantResponse Plant { get; set; }

        public bool ResetSensor { get; set; }

        public SensorResponse SensorResponse { get; set; }
    }
}
