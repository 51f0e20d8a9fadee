using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    ///     Returns all created asset types associated metadata.
    /// </summary>
    public class AssetTypeMetadata
    {
        /// <summary>
        ///     The id of the asset type.
        /// </summary>
        public int AssetTypeID { set; get; }

        /// <summary>
        ///     The name of the asset type.
        /// </summary>
        public string AssetTypeName { set; get; }

        /// <summary>
        ///     Get or set the description of the asset type.
        /// </summary>
        public string AssetTypeDescription { set; get; }

        /// <summary>
        ///     All asset properties associated with this asset type.
        /// </summary>
        public List<AssetPropertyMetadata> AssetProperties { get; set; }

        /// <summary>
        ///     All measurement types associated with this asset type.
        /// </summary>
        public List<MeasurementTypeMetadata> MeasurementTypes { get; set; }
    }
}
