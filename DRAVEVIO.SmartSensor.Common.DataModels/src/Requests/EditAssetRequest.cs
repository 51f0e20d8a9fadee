/*
 * Request body for editing an asset, built either from a name alone or by copying an extended
 * asset response and optional properties; both constructors stamp UpdatedOn with the current UTC
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class EditAssetRequest
    {
        /// <summary>
        /// Only the name is set; AssetProperties starts empty and every other field keeps its
        /// default, with PlantID null.
        /// </summary>
        public EditAssetRequest(string assetName)
        {
            UpdatedOn = DateTime.UtcNow;
            AssetName = assetName;
            AssetProperties = new List<AssetPropertyValueRequest>();
        }

        public EditAssetRequest(AssetExtendedResponse asset, 
            IEnumerable<AssetPropertyResponse> assetProperties = null)
        {
            PlantID = asset.PlantID;

            UpdatedOn = DateTime.UtcNow;

            AssetName = asset.AssetName;
            SerialNumber = asset.SerialNumber;
            ExternalReference = asset.ExternalReference;
            Description = asset.Description;
            FirmwareVersion = asset.FirmwareVersion;
            LocationLatitude = asset.LocationLatitude;
            LocationLongitude = asset.LocationLongitude;
            IsFavourite = asset.IsFavorite;
            // Keeps only non-null profiles that have an id: profiles with ids 4 and null plus a
            // null entry give [4]; a null profile list leaves this null.
            ConfigurationProfileIDs = asset.ConfigurationProfiles?
                .Where(p => p != null && p.ConfigurationProfileId.HasValue)
                .Select(p => p.ConfigurationProfileId.Value)
                .ToList();
            // Only type and value are copied; with no properties given this becomes an empty list
            // rather than null.
            AssetProperties = assetProperties?
                .Select(p => new AssetPropertyValueRequest
                {
                    AssetPropertyType = p.AssetPropertyType,
                    AssetPropertyValue = p.AssetPropertyValue
                })
                .ToList() ?? new List<AssetPropertyValueRequest>();
        }

        /// <summary>
        /// Neither constructor sets this.
        /// </summary>
        public string PlantUniqueID { get; set; }

        public int? PlantID { get; set; }

        public DateTime UpdatedOn { get; set; }

        public string AssetName { get; set; }

        public string SerialNumber { get; set; }

        public string ExternalReference { get; set; }

        public string Description { get; set; }

        public string FirmwareVersion { get; set; }

        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        public bool? IsFavourite { get; set; }

        public IList<int> ConfigurationProfileIDs { get; set; }

        public IList<AssetPropertyValueRequest> AssetProperties { get; set; }
    }
}
