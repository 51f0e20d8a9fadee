using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents the response for the query api/Sensors/{sensorIdentifier}.
    /// </summary>
    public class SensorResponse
    {

        /// <summary>
        /// Gets or sets a value indicating whether this instance is commissioned.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is commissioned; otherwise, <c>false</c>.
        /// </value>
        public bool IsCommissioned { get; set; }

        /// <summary>
        /// Gets or sets the firmware identifier.
        /// </summary>
        /// <value>
        /// The firmware identifier.
        /// </value>
        public int FirmwareID { get; set; }

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        /// <value>
        /// The firmware version.
        /// </value>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Gets or sets the type of the sensor.
        /// </summary>
        /// <value>
        /// The type of the sensor.
        /// </value>
        public SensorTypeResponse SensorType { get; set; }

        /// <summary>
        /// Gets or sets the properties.
        /// </summary>
        /// <value>
        /// The properties.
        /// </value>
        public IList<SensorPropertyValueResponse> Properties { get; set; }

        /// <summary>
        /// Gets or sets the subscription.
        /// </summary>
        /// <value>
        /// The subscription.
        /// </value>
        public SensorSubscriptionDetailsResponse Subscription { get; set; }

        /// <summary>
        /// Gets or sets the asset properties.
        /// </summary>
        /// <value>
        /// The asset properties.
        /// </value>
        public IList<AssetPropertyResponse> AssetProperties { get; set; }

        /// <summary>
        /// Gets or sets the firmware update.
        /// </summary>
        /// <value>
        /// The firmware update.
        /// </value>
        public FirmwareUpdateResponse FirmwareUpdate { get; set; }

        /// <summary>
        /// Gets or sets the configuration profiles.
        /// </summary>
        /// <value>
        /// The configuration profiles.
        /// </value>
        public IList<ConfigurationProfile> ConfigurationProfiles { get; set; }

        /// <summary>
        /// Gets or sets the sensor identifier.
        /// </summary>
        /// <value>
        /// The sensor identifier.
        /// </value>
        public string SensorIdentifier { get; set; }


        /// <summary>
        /// Gets or sets the asset type identifier.
        /// </summary>
        public int AssetTypeID { get; set; }

        /// <summary>
        /// Gets or sets the revision.
        /// </summary>
        /// <value>
        /// The revision.
        /// </value>
        public string Revision { get; set; }

        /// <summary>
        /// Gets or sets the manufacturing batch.
        /// </summary>
        /// <value>
        /// The manufacturing batch.
        /// </value>
        public string ManufacturingBatch { get; set; }

        /// <summary>
        /// Gets or sets the base firmware version.
        /// </summary>
        /// <value>
        /// The base firmware version.
        /// </value>
        public string BaseFirmwareVersion { get; set; }
    }
}
