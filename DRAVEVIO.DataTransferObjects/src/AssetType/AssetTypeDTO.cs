/*
 * An asset type's enum ID and its display name.
 */
namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class AssetTypeDTO : BaseDTO
    {
        public Enumerations.AssetType assetTypeID { get; set; }
        public string assetTypeName { get; set; }
    }
}
