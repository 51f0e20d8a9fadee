/*
 * Abstract base holding the fields every asset response shares: ID, name, serial number,
 * description and asset type.
 */
namespace DRAVEVIO.DataTransferObjects.Asset
{
    public abstract class AssetBaseResponseDTO : BaseDTO
    {
        public int assetID { get; set; }
        public string assetName { get; set; }
        public string serialNumber { get; set; }
        public string description { get; set; }
        public Enumerations.AssetType assetType { get; set; }
    }
}
