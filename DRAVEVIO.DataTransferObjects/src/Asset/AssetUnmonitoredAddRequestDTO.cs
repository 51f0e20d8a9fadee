/*
 * Holds the fields for adding an asset: creation time, group, plant, organization, type, unique ID
 * and name, with optional serial number, description and external reference.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetUnmonitoredAddRequestDTO : BaseDTO
    {
        [Required]
        public DateTime createdOn { get; set; }

        [Required]
        public int assetGroupID { get; set; }

        [Required]
        public string uniqueID { get; set; }

        [Required]
        public int assetTypeID { get; set; }

        /// <summary>
        /// Validation rejects a null, empty or whitespace name, and any name over 100 characters.
        /// </summary>
        [Required]
        [MaxLength(100)]
        public string assetName { get; set; }

        /// <summary>
        /// Optional, but at most 20 characters when given.
        /// </summary>
        [MaxLength(20)]
        public string serialNumber { get; set; }

        public string description { get; set; }

        [Required]
        public int plantID { get; set; }

        [Required]
        public int organizationID { get; set; }

        public string externalReference { get; set; }
    }
}
