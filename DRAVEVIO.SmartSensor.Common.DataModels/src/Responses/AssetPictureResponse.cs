using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// One asset picture with every stored size of it listed in PicturePath.
    /// </summary>
    public class AssetPictureResponse
    {
        /// <summary>
        /// Get unique Id
        /// </summary>
        public string UniqueId { get; set; }
        /// <summary>
        /// PictureType
        /// </summary>
        public AssetPictureType PictureType { get; set; }

        /// <summary>
        /// Timestamp
        /// </summary>
        public DateTime? Timestamp { get; set; }

        /// <summary>
        /// Path of the AssetPicture
        /// </summary>
        public IList<AssetPicturePath> PicturePath { get; set; } = new List<AssetPicturePath>();
    }
}
