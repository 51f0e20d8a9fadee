using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Pairs an asset type id with its display name.
    /// </summary>
    public class AssetType
    {
        /// <summary>
        /// AssetTypeID
        /// </summary>
        public AssetTypeId AssetTypeID { get; set; }
        /// <summary>
        /// Get or set the Asset Type Name
        /// </summary>
        public string AssetTypeName { get; set; }
    }
}
