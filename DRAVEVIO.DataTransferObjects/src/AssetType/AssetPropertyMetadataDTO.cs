/*
 * Describes one property an asset type supports: its type key, name, description, data type and
 * measurement unit group ID.
 */
namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class AssetPropertyMetadataDTO : BaseDTO
    {
        public string assetPropertyType { get; set; }
        public string assetPropertyName { get; set; }
        public string assetPropertyDescription { get; set; }
        public string assetPropertyDataType { get; set; }
        public int measurementUnitGroupID { get; set; }
    }
}
