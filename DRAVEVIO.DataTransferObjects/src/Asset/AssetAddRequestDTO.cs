/*
 * Body of a request that adds an asset. It carries the asset's type, plant, organization, sensor
 * identity, descriptive fields, location, favourite flag, configuration profiles, property values
 * and an optional group.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetAddRequestDTO : BaseDTO
    {
        public Enumerations.AssetType assetTypeID { get; set; }
        /// <summary>
        /// Neither list is initialised here, so both stay null unless set.
        /// </summary>
        public IList<int> configurationProfileIDs { get; set; }
        public int plantID { get; set; }
        public string uniqueID { get; set; }
        public string sensorIdentifier { get; set; }
        public DateTime createdOn { get; set; }
        public int organizationID { get; set; }
        public string assetName { get; set; }
        public string serialNumber { get; set; }
        public string externalReference { get; set; }
        public string description { get; set; }
        public string firmwareVersion { get; set; }
        public string locationLatitude { get; set; }
        public string locationLongitude { get; set; }
        public bool isFavourite { get; set; }
        public Enumerations.SensorType sensorTypeID { get; set; }
        /// <summary>
        /// Both fields are nullable, so the reset information can be left out of the request.
        /// </summary>
        public bool? resetSensor { get; set; }
        public DateTime? resetTimestamp { get; set; }
        public IList<AssetPropertyValueRequestDTO> assetProperties { get; set; }
        public int? assetGroupID { get; set; }
    }
}
