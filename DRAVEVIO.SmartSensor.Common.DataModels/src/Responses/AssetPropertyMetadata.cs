using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using Newtonsoft.Json;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Class representing the Asset property
    /// </summary>
    public class AssetPropertyMetadata
    {
        /// <summary>
        /// Asset property type(enums maped to string shown in client)
        /// Enum can be found in DRAVEVIO.SmartSensor.Common.DataModels.Enums.AssetPropertyType
        /// </summary>
        public string AssetPropertyType { get; set; }

        /// <summary>
        /// Get or Set the name of the Asset property
        /// </summary>
        public string AssetPropertyName { get; set; }

        /// <summary>
        /// Get or Set the description of the Asset property
        /// </summary>
        public string AssetPropertyDescription { get; set; }

        /// <summary>
        /// Asset property datatype  
        /// </summary>
        public string AssetPropertyDataType { get; set; }

        /// <summary>
        /// Get or Set the Measurement Unit Group ID
        /// </summary>
        public int MeasurementUnitGroupID { get; set; }
    }
}
