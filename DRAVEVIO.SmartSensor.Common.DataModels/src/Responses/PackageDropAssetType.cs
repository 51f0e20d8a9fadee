using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents the package drop asset type.
    /// </summary>
    public class PackageDropAssetType {
        /// <summary>
        /// Gets or sets the type of the asset.
        /// </summary>
        /// <value>
        /// The type of the asset.
        /// </value>
        public AssetTypeId AssetTypeID { get; set; }

        /// <summary>
        /// Gets or sets the name of the asset.
        /// </summary>
        /// <value>
        /// The name of the asset.
        /// </value>
        public string AssetTypeName { get; set; }

        /// <summary>
        /// Gets or sets the asset properties.
        /// </summary>
        /// <value>
        /// The asset properties.
        /// </value>
        public List<PackageDropAssetProperty> AssetProperties { get; set; }

        /// <summary>
        /// Gets or sets the event log sub-types.
        /// </summary>
        /// <value>
        /// The event log sub-types.
        /// </value>
        public Dictionary<EventLogType, List<EventLogSubTypeResponse>> EventLogSubTypes { get; set; }
    }
}
