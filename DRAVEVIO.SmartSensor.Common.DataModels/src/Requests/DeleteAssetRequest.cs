using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    /// <summary>
    /// Represents the request model for delete an asset.
    /// </summary>
    public class DeleteAssetRequest
    {
        /// <summary>
        /// Gets or sets the reason identifier.
        /// </summary>
        /// <value>
        /// The reason identifier.
        /// </value>
        public int ReasonID { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the sensor is reset (false: if not {true if radio and battery sensor, false if base sensor}).
        /// </summary>
        /// <value>
        /// The reset sensor.
        /// </value>
        public bool ResetSensor { get; set; }

        /// <summary>
        /// Gets or sets the reset timestamp.
        /// </summary>
        /// <value>
        /// The reset timestamp.
        /// </value>
        public DateTime? ResetTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the asset identifier.
        /// </summary>
        /// <value>
        /// The asset identifier.
        /// </value>
        public int AssetId { get; set; }

        /// <summary>
        /// Gets or sets the name of the asset.
        /// </summary>
        /// <value>
        /// The name of the asset.
        /// </value>
        public string AssetName { get; set; }
    }
}
