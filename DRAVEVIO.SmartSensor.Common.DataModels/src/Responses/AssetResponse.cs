using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Class representing the Asset
    /// </summary>
    public class AssetResponse
    {
        /// <summary>
        /// Get or Set the ID for an existing Asset
        /// </summary>
        public int AssetID { get; set; }

        /// <summary>
        /// Get or Set the Name of the Asset
        /// </summary>
        public string AssetName { get; set; }

        /// <summary>
        /// Carried without a doc comment; holds the asset serial number as a plain string.
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// Get or Set the description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Get or set the Asset type
        /// </summary>
        public AssetTypeId AssetType { get; set; }

        /// <summary>
        /// Sensor type
        /// </summary>
        public SensorType SensorType { get; set; }

        /// <summary>
        /// Get or Set the Asset type
        /// </summary>
        public string AssetTypeName { get; set; }

        /// <summary>
        /// Get or Set the Plant unique identifier
        /// </summary>
        public int PlantID { get; set; }

        /// <summary>
        /// Get or Set the Asset as flag as favorite
        /// </summary>
        public bool IsFavorite { get; set; }

        /// <summary>
        /// Get or Set the Created on date
        /// </summary>
        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// Get or Set the Last update on date.
        /// </summary>
        public DateTime LastUpdatedOn { get; set; }

        /// <summary>
        /// Get or Set the Asset organization id
        /// </summary>
        public int OrganizationID { get; set; }

        /// <summary>
        /// Get or Set the Asset geographic location - latitude
        /// </summary>
        public string LocationLatitude { get; set; }

        /// <summary>
        /// Get or Set the Asset geographic location - longitude
        /// </summary>
        public string LocationLongitude { get; set; }

        /// <summary>
        /// Get or Set the updated datetime 
        /// </summary>
        public DateTime LastSyncTimeStamp { get; set; }

        /// <summary>
        /// A separate code and name are carried, so they can disagree if only one of them is set.
        /// </summary>
        public string CountryCode { get; set; }

        public string Country { get; set; }
    }
}
