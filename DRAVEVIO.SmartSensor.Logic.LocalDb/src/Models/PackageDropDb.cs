/*
 * Local row storing catalogue lists such as asset types, manufacturers, bearings and countries,
 * each as one serialized byte column.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    /// <summary>
    /// The one package drop (configuration catalogue) as a row of JSON columns.
    /// </summary>
    [Table("PackageDropDb")]
    public class PackageDropDb
    {
        /// <summary>
        /// Id is assigned on insert; the row carries no other key.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// Each column's Serialize type is the type CreateMapExt maps deserialize it into; for
        /// example, AssetTypes becomes a List&lt;PackageDropAssetType&gt;. A column with no
        /// same-named member on the other side is not converted.
        /// </summary>
        [Serialize(typeof(List<PackageDropAssetType>))]
        public byte[] AssetTypes { get; set; }
        [Serialize(typeof(List<IndustryType>))]
        public byte[] IndustryTypes { get; set; }
        [Serialize(typeof(List<Manufacturer>))]
        public byte[] Manufacturers { get; set; }
        [Serialize(typeof(List<ShaftHeight>))]
        public byte[] ShaftHeights { get; set; }
        [Serialize(typeof(List<Bearing>))]
        public byte[] Bearings { get; set; }
        [Serialize(typeof(List<ConfigurationValue>))]
        public byte[] Configurations { get; set; }
        [Serialize(typeof(List<SensorTypeResponse>))]
        public byte[] SensorTypes { get; set; }
        [Serialize(typeof(List<Country>))]
        public byte[] Countries { get; set; }
        [Serialize(typeof(List<PackageDropFirmwareUpgradeResponse>))]
        public byte[] FirmwareUpgradeCompatibility { get; set; }
    }
}
