/*
 * Bundles several reference data sets in one object: asset types with their properties, industry
 * types, manufacturers, shaft heights, bearings, configuration values, sensor types, countries and
 * firmware upgrade compatibility.
 */
using DRAVEVIO.DataTransferObjects.Configurations;
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.DataTransferObjects.SensorType;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class PackageDropDTO : BaseDTO
    {
        public IList<PackageDropAssetTypeDTO> assetTypes { get; set; }
        public IList<IndustryTypeDTO> industryTypes { get; set; }
        public IList<ManufacturerDTO> manufacturers { get; set; }
        public IList<ShaftHeightDTO> shaftHeights { get; set; }
        public IList<BearingDTO> bearings { get; set; }
        public IList<ConfigurationValueDTO> configurations { get; set; }
        public IList<PackageDropSensorTypeDTO> sensorTypes { get; set; }
        public IList<CountryDTO> countries { get; set; }
        /// <summary>
        /// Each entry names one sensor type and firmware version and lists the sensor type and
        /// version pairs it is compatible with.
        /// </summary>
        public IList<PackageDropFirmwareUpgradeResponseDTO> firmwareUpgradeCompatibility { get; set; }
    }
}
