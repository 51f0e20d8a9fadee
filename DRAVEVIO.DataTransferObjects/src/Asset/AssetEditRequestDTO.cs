/*
 * Body of a request that edits an asset. It carries the descriptive, location, profile and
 * property fields that can be changed, plus the time of the update.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetEditRequestDTO : BaseDTO
    {
        /// <summary>
        /// Unlike the add request, plantID and isFavourite are nullable here, so the request can
        /// leave them out.
        /// </summary>
        public int? plantID { get; set; }
        public DateTime updatedOn { get; set; }
        public string assetName { get; set; }
        public string serialNumber { get; set; }
        public string externalReference { get; set; }
        public string description { get; set; }
        public string firmwareVersion { get; set; }
        public string locationLatitude { get; set; }
        public string locationLongitude { get; set; }
        public bool? isFavourite { get; set; }
        public IList<int> configurationProfileIDs { get; set; }
        public IList<AssetPropertyValueRequestDTO> assetProperties { get; set; }
    }
}
