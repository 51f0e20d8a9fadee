/*
 * Lookup table of asset type names keyed by the AssetTypeId enum, so each enum value has at most
 * one row.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetTypeDb")]
    public class AssetTypeDb
    {
        [PrimaryKey]
        public AssetTypeId AssetTypeID { get; set; }
        public string AssetTypeName { get; set; }
    }
}
