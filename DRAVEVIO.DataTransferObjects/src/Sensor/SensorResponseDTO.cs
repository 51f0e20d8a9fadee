/*
 * A full view of one sensor: identifier, commissioning flag, firmware ID and versions, asset type
 * ID, revision and batch, its sensor type, property values, subscription, asset property values,
 * firmware update and configuration profiles.
 */
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.DataTransferObjects.SensorType;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorResponseDTO : BaseDTO
    {
        public string sensorIdentifier { get; set; }
        public bool isCommissioned { get; set; }
        public int firmwareID { get; set; }
        public string firmwareVersion { get; set; }
        public string baseFirmwareVersion { get; set; }
        public int assetTypeID { get; set; }
        public string revision { get; set; }
        public string manufacturingBatch { get; set; }
        /// <summary>
        /// The sensor type carries its own configurationProfiles list next to this object's list,
        /// and nothing in this type keeps the two the same.
        /// </summary>
        public PackageDropSensorTypeDTO sensorType { get; set; }
        public IList<SensorPropertyValueResponseDTO> properties { get; set; }
        public SensorActiveSubscriptionResponseDTO subscription { get; set; }
        public IList<AssetPropertyValueResponseDTO> assetProperties { get; set; }
        public FirmwareUpdateResponseDTO firmwareUpdate { get; set; }
        public IList<PackageDropConfigurationProfileDTO> configurationProfiles { get; set; }
    }
}
