/*
 * Extends the asset-with-health response with the unique ID, property values, measurements,
 * firmware update status, sensor details and configuration profiles, so one object carries an
 * asset together with its sensor.
 */
using DRAVEVIO.DataTransferObjects.SensorType;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetSensorResponseDTO : AssetWithHealthResponseDTO
    {
        public string uniqueID { get; set; }
        public IList<AssetPropertyValueResponseDTO> assetProperties { get; set; }
        public IList<AssetMeasurementResponseDTO> measurements { get; set; }
        public FirmwareUpdateResponseDTO firmwareUpdate { get; set; }
        public SensorDetailsResponseDTO sensor { get; set; }
        public IList<ConfigurationProfileDTO> configurationProfiles { get; set; }
    }
}
