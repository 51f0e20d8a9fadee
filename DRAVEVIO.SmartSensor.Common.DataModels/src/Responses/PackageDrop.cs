using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents the package drop response model.
    /// </summary>
    public class PackageDrop
    {
        /// <summary>
        /// Gets or sets the configurable asset types.
        /// </summary>
        /// <value>
        /// The asset types.
        /// </value>
        public List<PackageDropAssetType> AssetTypes { get; set; }

        /// <summary>
        /// Gets or sets the industry types.
        /// </summary>
        /// <value>
        /// The industry types.
        /// </value>
        public List<IndustryType> IndustryTypes { get; set; }

        /// <summary>
        /// Gets or sets the manufacturers list.
        /// </summary>
        /// <value>
        /// The manufacturers.
        /// </value>
        public List<Manufacturer> Manufacturers { get; set; }

        /// <summary>
        /// Gets or sets the shaft heights list.
        /// </summary>
        /// <value>
        /// The shaft heights.
        /// </value>
        public List<ShaftHeight> ShaftHeights { get; set; }

        /// <summary>
        /// Gets or sets the bearings dropdown list.
        /// </summary>
        /// <value>
        /// The bearings.
        /// </value>
        public List<Bearing> Bearings { get; set; }

        /// <summary>
        /// Gets or sets the configurations list.
        /// </summary>
        /// <value>
        /// The configurations.
        /// </value>
        public List<ConfigurationValue> Configurations { get; set; }

        /// <summary>
        /// Gets or sets the sensor types.
        /// </summary>
        /// <value>
        /// The sensor types.
        /// </value>
        public IList<SensorTypeResponse> SensorTypes { get; set; }

        /// <summary>
        /// Gets or sets the list of countries.
        /// </summary>
        public IList<Country> Countries { get; set; }

        /// <summary>
        /// Gets or sets the supported firmware upgrades list.
        /// </summary>
        /// <value>
        /// The supported firmware upgrades.
        /// </value>
        public IList<PackageDropFirmwareUpgradeResponse> FirmwareUpgradeCompatibility { get; set; }
    }
}
