/*
 * Full asset response with sensor type, plant, organization, location, country, favourite flag and
 * creation, update and sync times.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetResponseDTO : AssetBaseResponseDTO
    {
        public Enumerations.SensorType sensorType { get; set; }
        public string assetTypeName { get; set; }
        public int plantID { get; set; }
        /// <summary>
        /// Spelled isFavorite here but isFavourite in the add and edit requests, so the serialised
        /// names differ.
        /// </summary>
        public bool isFavorite { get; set; }
        public DateTime createdOn { get; set; }
        public DateTime lastUpdatedOn { get; set; }
        public int organizationID { get; set; }
        public string locationLatitude { get; set; }
        public string locationLongitude { get; set; }
        public DateTime lastSyncTimeStamp { get; set; }
        public string countryCode { get; set; }
        public string country { get; set; }
    }
}
