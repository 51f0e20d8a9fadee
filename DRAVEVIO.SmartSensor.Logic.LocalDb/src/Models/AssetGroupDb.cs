/*
 * Local table row for an asset group, keyed by the group ID.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("AssetGroupDb")]
    public class AssetGroupDb
    {
        [PrimaryKey]
        public int AssetGroupID { get; set; }
        public string AssetGroupName { get; set; }
        public int AssetCount { get; set; }
        public int AssetGroupParentID { get; set; }
        public string AssetGroupParentName { get; set; }
        /// <summary>
        /// Stored as bytes; maps built with CreateMapExt convert it to and from a
        /// UserOrganizationResponse.
        /// </summary>
        [Serialize(typeof(UserOrganizationResponse))]
        public byte[] Organization { get; set; }
    }
}
