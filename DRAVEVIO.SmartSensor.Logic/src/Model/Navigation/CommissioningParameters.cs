using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;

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

        // What the asset info page entered.
        public string AssetName { get; set; }

        public string SerialNumber { get; set; }

        public string ExternalReference { get; set; }

        public string Description { get; set; }

        public int? AssetGroupID { get; set; }

        public IAssetImageSet AssetImageSet { get; set; }

        /// <summary>
        /// Pictures taken during commissioning, uploaded once the asset exists.
        /// </summary>
        public ICollection<AddPictureForAssetUseCase.Parameter> AddPictureRequests { get; set; } = new List<AddPictureForAssetUseCase.Parameter>();

        /// <summary>
        /// Nameplate items changed on an earlier page, sent along with the nameplate page's own.
        /// </summary>
        public List<NameplateModel> UpdatedNameplateItems { get; set; }

        /// <summary>
        /// Set by the edit pages for the page that opened them.
        /// </summary>
        public bool IsAssetUpdatedResult { get; set; }
    }
}
