using System;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Represents the request model for add new asset.
    /// </summary>
    public class AddAssetRequest
    {
        /// <summary>
        /// Gets or sets the type of the asset.
        /// </summary>
        /// <value>
        /// The type of the asset.
        /// </value>
        public AssetTypeId AssetTypeID { get; set; }

        /// <summary>
        /// Gets or sets the configuration profile ids.
        /// </summary>
        /// <value>
        /// The configuration profile ids.
        /// </value>
        public IList<int> ConfigurationProfileIDs { get; set; }

        /// <summary>
        /// Gets or sets the plant identifier.
        /// </summary>
        /// <value>
        /// The plant identifier.
        /// </value>
        public int PlantID { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        public string UniqueID { get; set; }

        /// <summary>
        /// Gets or sets the sensor uid.
        /// </summary>
        /// <value>
        /// The sensor uid.
        /// </value>
        public string SensorIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the create date.
        /// </summary>
        /// <value>
        /// The create date.
        /// </value>
        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// Gets or sets the organization identifier.
        /// </summary>
        /// <value>
        /// The organization identifier.
        /// </value>
        public int OrganizationID { get; set; }

        /// <summary>
        /// Gets or sets the name of the asset.
        /// </summary>
        /// <value>
        /// The name of the asset.
        /// </value>
        public string AssetName { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the external reference.
        /// </summary>
        /// <value>
        /// The external reference.
        /// </value>
        public string ExternalReference { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the firm ware version.
        /// </summary>
        /// <value>
        /// The firm ware version.
        /// </value>
        public string FirmWareVersion { get; set; }

        /// <summary>
        /// Gets or sets the location latitude.
        /// </summary>
        /// <value>
        /// The location latitude.
        /// </value>
        public string LocationLatitude { get; set; }

        /// <summary>
        /// Gets or sets the location longitude.
        /// </summary>
        /// <value>
        /// The location longitude.
        /// </value>
        public string LocationLongitude { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is favourite.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is favourite; otherwise, <c>false</c>.
        /// </value>
        public bool IsFavourite { get; set; }

        /// <summary>
        /// Gets or sets the sensor type identifier.
        /// </summary>
        /// <value>
        /// The sensor type identifier.
        /// </value>
        public SensorType SensorTypeID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the sensor is reset.
        /// </summary>
        /// <value>
        /// The reset sensor.
        /// </value>
        public bool? ResetSensor { get; set; }

        /// <summary>
        /// Gets or sets the reset timestamp.
        /// </summary>
        /// <value>
        /// The reset timestamp.
        /// </value>
        public DateTime? ResetTimestamp { get; set; }


        /// <summary>
        /// Gets or sets the asset properties.
        /// </summary>
        /// <value>
        /// The asset properties.
        /// </value>
        public IList<AssetPropertyValueRequest> AssetProperties { get; set; }

        /// <summary>
        /// Gets or sets the asset group identifier.
        /// </summary>
        public int? AssetGroupID { get; set; }
    }
}
